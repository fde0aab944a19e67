/*
 * Shows one rapid-fire entry as a list item. It sets a localized label id built from the unit id,
 * a percentage label and the unit's icon, and scales the icon to fit the sprite frame it had when
 * first set up. Tooltip requests come from an OnPressVisibilityController on the same object,
 * hooked up in Awake, and are passed on through the ShowTooltip and HideTooltip events.
 */
using System;
using QUATELOR.Localization;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.NScreens.NFleetConstructionScreen.Items
{
    public class NFleetRapidFireItem : MonoBehaviour, IListItem<RapidFire, IListItemParent>
    {
        [SerializeField] protected UILabel _labelBottom;
        [SerializeField] private UIWidget _widgetOwn;
        [SerializeField] private QUATELORLabelLocale _labelTop = null;
        [SerializeField] private UISprite _sprite = null;

        /// <summary>
        /// Kept so the tooltip handler can send the same parameters that the item currently shows.
        /// </summary>
        private RapidFire _rapidFireParams;
        private TooltipVisibilityController _visibilityController;
        /// <summary>
        /// Set once the sprite's original size has been captured. The later fits always use that
        /// first size.
        /// </summary>
        private bool _frameSizeStored;
        private int _frameWidth;
        private int _frameHeight;

        /// <summary>
        /// Both events start with empty handlers, so they can be raised with no subscribers and no
        /// null check.
        /// </summary>
        public event Action<UIWidget, RapidFire> ShowTooltip = (w, p) => { };
        public event Action HideTooltip = () => { };

        public void Activate(RapidFire source, IListItemParent parent)
        {
            Init(source);
        }

        public void Init(RapidFire rapidFireParams)
        {
            _rapidFireParams = rapidFireParams;
            _labelTop.Id = rapidFireParams.Id + "_shorthand";
            // Damage is added to a 100% base and then truncated. For example, Damage 50 gives
            // "150%" and Damage 25.7 gives "125%".
            int percent = (int) (100f + rapidFireParams.Damage);
            _labelBottom.text = percent + "%";
            // A reused item would otherwise measure a frame already shrunk by the last icon.
            // Storing the size once keeps every fit based on the original frame.
            if (!_frameSizeStored)
            {
                _frameWidth = _sprite.width;
                _frameHeight = _sprite.height;
                _frameSizeStored = true;
            }
            var spriteWidth = _frameWidth;
            var spriteHeight = _frameHeight;
            _sprite.spriteName = IconsHelper.GetUnitSpriteName(GameParams.Instance.GetUnitParams(rapidFireParams.Id));
            var atlasSprite = _sprite.GetAtlasSprite();
            if (atlasSprite != null)
            {
                // The smaller of the two ratios keeps the atlas aspect ratio inside the frame. For
                // example, a 100x100 frame and a 200x100 sprite give min(0.5, 1) = 0.5, so 100x50.
                // A 50x25 sprite gives min(2, 4) = 2, so small icons are scaled up as well.
                var spriteScale = Mathf.Min(1f*spriteWidth/atlasSprite.width, 1f*spriteHeight/atlasSprite.height);
                _sprite.width = (int) (atlasSprite.width*spriteScale);
                _sprite.height = (int) (atlasSprite.height*spriteScale);
            }
        }
        
        public UIWidget WidgetOwn
        {
            get { return _widgetOwn; }
        }

        void OnShowTooltip()
        {
            // Sends the UIWidget found on this object by GetComponent, not the serialized
            // _widgetOwn.
            ShowTooltip(GetComponent<UIWidget>(), _rapidFireParams);
        }

        private void OnHideTooltip()
        {
            HideTooltip();
        }

        private void Awake()
        {
            // An OnPressVisibilityController must be on the same GameObject. Otherwise the
            // subscriptions below fail.
            _visibilityController = GetComponent<OnPressVisibilityController>();
            _visibilityController.ShowTooltip += OnShowTooltip;
            _visibilityController.HideTooltip += OnHideTooltip;
        }
    }
}
