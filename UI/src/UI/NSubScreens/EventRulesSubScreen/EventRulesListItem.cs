/*
 * Pooled list row for event rules that shows a left label plus either right-hand text or a button,
 * with a matching data object the row reads from. Setup on the data fixes the row type, and Setup
 * on the row then applies the text, alternating background and height. Button clicks are forwarded
 * to the data's ClickAction while the row is enabled and holds data.
 */
using Core.Utilities.Extensions;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets.WrapContent;
using SA.Shared.Logic.Utilities;
using System;
using UnityEngine;

namespace UI.NSubScreens.EventRulesSubScreen
{
    public class EventRulesListItem : MonoBehaviour, IWidgetPoolable
    {
        /// <summary>
        /// Minimum row height for button rows.
        /// </summary>
        [SerializeField] private int _bgMinSizeWithButton = 60;
        /// <summary>
        /// Padding added to the left label's height to get the row height.
        /// </summary>
        [SerializeField] private int _sizeOfBgVsLableDiff = 24;
        [SerializeField] private UIWidget _backgroundWidget;

        [SerializeField] private UILabel _labelLeft;
        [SerializeField] private UIButton _button;
        [SerializeField] private GameObject _buttonGameObject;

        [SerializeField] private UILabel _labelRight;

        private EventRulesListItemData _itemData;
        private UIWidget _widget;
        
        /// <summary>
        /// Looked up on first use and cached.
        /// </summary>
        public UIWidget Widget => _widget ?? (_widget = GetComponent<UIWidget>());

        public EventRulesListItem Setup(EventRulesListItemData itemData)
        {
            _itemData = itemData;

            // Even RealIndex rows show the background and odd rows hide it, giving striped rows.
            _backgroundWidget.alpha = ((_itemData.RealIndex % 2) == 0) ? 1 : 0;
            _labelLeft.text = _itemData.TextLeft;
            if (_buttonGameObject != null)
            {
                _buttonGameObject.gameObject.SetActive(_itemData.IsButton);
            }
            if (_labelRight != null)
            {
                _labelRight.gameObject.SetActive(_itemData.IsText);
            }

            // Example: a 30-unit label with the default padding of 24 gives 54; a button row
            // becomes max(60, 54) = 60.
            int baseSize = _sizeOfBgVsLableDiff + _labelLeft.height;

            switch (_itemData.Type)
            {
                case EventRulesListItemData.DataType.Text:
                    Widget.height = baseSize;
                    _labelRight.text = _itemData.TextRight;
                    break;
                case EventRulesListItemData.DataType.Button:
                    Widget.height = Mathf.Max(_bgMinSizeWithButton, baseSize);
                    break;
                default:
                    // Unknown type, meaning data never set up through a public Setup, throws.
                    throw new ArgumentOutOfRangeException();
            }
            return this;
        }

        private void OnButtonClicked()
        {
            // Does nothing after Deactivate has released the data.
            if (_itemData != null)
            {
                _itemData.ClickAction.NullCheckInvoke();
            }
        }

        private void OnEnable()
        {
            if (_button != null)
            {
                // Subscription follows the enable state, so a row reused from the pool never holds
                // two handlers.
                _button.onClick.AddIfNotPresent(OnButtonClicked);
            }
        }

        private void OnDisable()
        {
            if (_button != null)
            {
                _button.onClick.RemoveIfPresent(OnButtonClicked);
            }
        }

        public void Initialize()
        {
        }

        public void Deinitialize()
        {
        }

        public void Deactivate()
        {
            // Dropping the data stops clicks on a pooled row from reaching an old handler.
            _itemData = null;
        }
    }

    public class EventRulesListItemData : IDataPoolable
    {
        public enum DataType
        {
            Unknown,
            Text,
            Button
        }

        /// <summary>
        /// Set by the public Setup overloads; a fresh object stays Unknown.
        /// </summary>
        public DataType Type { get; private set; }
        public int RealIndex { get; private set; }
        public string TextLeft { get; private set; }
        public string TextRight { get; private set; }

        public bool IsText => Type == DataType.Text;

        public bool IsButton => Type == DataType.Button;

        public Action ClickAction { get; private set; }

        /// <summary>
        /// Text row: stores the right text and clears any click handler left from earlier use.
        /// </summary>
        public EventRulesListItemData Setup(int realIndex, string textLeft, string textRight)
        {
            Type = DataType.Text;
            TextRight = textRight;
            
            ClickAction = null;

            Setup(realIndex, textLeft);
            return this;
        }

        /// <summary>
        /// Button row: stores the handler and clears the right text.
        /// </summary>
        public EventRulesListItemData Setup(int realIndex, string textLeft, Action buttonClickHandler)
        {
            Type = DataType.Button;
            TextRight = null;

            ClickAction = buttonClickHandler;

            Setup(realIndex, textLeft);
            return this;
        }

        private void Setup(int realIndex, string textLeft)
        {
            RealIndex = realIndex;
            TextLeft = textLeft;
        }

        public void Deactivate()
        {
        }
    }
}
