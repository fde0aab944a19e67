/*
 * One row of the region list. It shows the region's flag and localized name, plus a checkbox whose
 * state is kept in the bound data. Activate binds a data entry and sets the visuals from it. A
 * checkbox change copies the state into the data and recolors the background. When the row turns
 * on, it also calls the data's callback with the region. Clicking the row turns its checkbox on,
 * and the change handler is attached only while the object is enabled.
 */
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace UI.NSubScreens.NCorporationRegionSelectionSubScreen
{
    public class NCorporationRegionSelectionItem : MonoBehaviour, IListItem<NCorporationRegionListItemData, NCorporationRegionList>
    {
        [SerializeField] private UISprite _flagSprite;
        [SerializeField] private UILabel _regionNameLabel;
        [SerializeField] private UIToggle _checkBox;
        [SerializeField] private UISprite _backgroundSprite;
        [SerializeField] private Color _selectedColor;
        [SerializeField] private Color _unselectedColor;

        private EventDelegate _checkBoxValueChangedEventDelegate;
        private bool _isSelected;
        private Regions _region;
        private NCorporationRegionListItemData _sourceData;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
        }

        public void Activate(NCorporationRegionListItemData source, NCorporationRegionList parent)
        {
            _sourceData = source;
            Init(_sourceData.Region);
        }

        public Regions Region
        {
            get { return _region; }
        }

        private void Init(Regions region)
        {
            _region = region;
            // The sprite name is the enum name lowercased, with every "region" removed.
            _flagSprite.spriteName = region.ToString().ToLower().Replace("region", string.Empty);
            // The enum name doubles as the localization key.
            _regionNameLabel.text = NLocaleSystem.GetString(region.ToString());
            Select(_sourceData.IsSelected);
        }
        
        private void OnCheckBoxValueChanged()
        {
            _isSelected = _checkBox.value;
            RefreshBackgroundColor();
            _sourceData.IsSelected = _isSelected;
            if (_isSelected)
            {
                // Only turning on reports back; turning off just updates the data.
                _sourceData.Callback(_sourceData.Region);
            }
        }

        private void Select(bool selected)
        {
            // Select also sets _isSelected and the color itself, so the row is right whether or
            // not the checkbox handler runs.
            _checkBox.Set(selected, true);
            _isSelected = selected;
            RefreshBackgroundColor();
        }

        private void RefreshBackgroundColor()
        {
            _backgroundSprite.color = _checkBox.value ? _selectedColor : _unselectedColor;
        }

        #region Unity callbacks

        private void OnEnable()
        {
            Subscribe();
        }

        private void OnDisable()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            // One delegate is made and reused, so Remove can match the instance that Add was
            // given.
            if (_checkBoxValueChangedEventDelegate == null)
            {
                _checkBoxValueChangedEventDelegate = new EventDelegate(OnCheckBoxValueChanged);
            }
            _checkBox.onChange.Add( _checkBoxValueChangedEventDelegate);
        }

        private void Unsubscribe()
        {
            _checkBox.onChange.Remove(_checkBoxValueChangedEventDelegate);
        }

        #endregion

        private void OnClick()
        {
            SetActive();
        }

        public void SetActive()
        {
            _checkBox.Set(true, true);
        }
    }
}
