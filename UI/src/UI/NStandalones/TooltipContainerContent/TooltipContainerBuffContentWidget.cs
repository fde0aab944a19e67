/*
 * Tooltip body for a single boost type, filled by one of three entry points: a user's current buff
 * of that type, a boost info object, or a fixed item shown in monochrome. Each entry stores the
 * buff or info in fields and then builds the icon and the text. The layout step grows the widget
 * height to fit the description. Update keeps the remaining-time label ticking and hides the
 * tooltip through StandaloneWidgetHelper once the tracked buff, or info that was shown active,
 * stops.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System.Linq;
using Assets.Scripts.UI.Helpers;
using QUATELOR.Common;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NMccScreen.Model;
using UnityEngine;

namespace UI.NStandalones.TooltipContainerContent
{
    public class TooltipContainerBuffContentWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _title;
        [SerializeField] private UILabel _description;
        [SerializeField] private UITexture _iconBuffed;
        [SerializeField] private UITexture _iconDefault;
        [SerializeField] private UILabel _timeLeft;
        [SerializeField] private UISprite _background;
        [SerializeField] private UISprite _frame;
        [SerializeField] private GameObject _frameBuffed;
        [SerializeField] private ItemIconWidget _iconWidget;

        private Buff _activeBoost;
        private IBoostInfo _boostInfo;
        private UIWidget _widget;

        /// <summary>
        /// The UIWidget on this object is looked up on first access and cached in _widget
        /// afterwards.
        /// </summary>
        private UIWidget Widget
        {
            get
            {
                return _widget ?? (_widget = GetComponent<UIWidget>());
            }
        }

        private bool _showAsActive;
        private bool _staticBoost;
        
        public void Setup(User user, GameParameters.BoostTypes boostType)
        {
            // Only the first buff of the type is used. With none, the tooltip shows the inactive
            // layout and passes an empty item id.
            _activeBoost = user.Buffs.GetBuffsOfType(boostType).FirstOrDefault();
            _staticBoost = false;
     
            var boostItemId = _activeBoost != null ? _activeBoost.Params.Id : string.Empty;

            SetupIcon(boostType, _activeBoost != null);
            SetupContent(boostType, _activeBoost != null, boostItemId);

            gameObject.SetActive(true);
        }
        
        public void SetupMonochrome(GameParameters.BoostTypes boostType, GameParameters.ItemParams itemParams)
        {
            // _activeBoost is not assigned here, so the active flag and item id passed on come
            // from whatever an earlier Setup left in the field, or the inactive case if it is
            // null.
            _staticBoost = false;
     
            var boostItemId = _activeBoost != null ? _activeBoost.Params.Id : string.Empty;

            SetupMonochromeIcon(boostType, itemParams);
            SetupContent(boostType, _activeBoost != null, boostItemId);

            gameObject.SetActive(true);
        }

        public void Setup(IBoostInfo boostInfo)
        {
            _boostInfo = boostInfo;

            _showAsActive = _boostInfo.Active;
            _staticBoost = _boostInfo.Static;

            // The live buff is looked up even though the layout follows the info's Active flag.
            // GetRemainingTime prefers it, and Update watches it for expiry.
            _activeBoost = GameClient.Instance.User.Buffs.GetBuffsOfType(_boostInfo.Type).FirstOrDefault();

            SetupIcon(_boostInfo.Type, _showAsActive);
            SetupContent(_boostInfo.Type, _showAsActive, _boostInfo.ItemId);

            gameObject.SetActive(true);
        }

        private void SetupIcon(GameParameters.BoostTypes boostType, bool boostActive)
        {
            // The item icon is visible only for an active boost but is still configured either
            // way: from the live buff with count 1, otherwise from the info's item with count 0.
            _iconWidget.gameObject.SetActive(boostActive);
            if(_activeBoost != null)
            {
                var rewardInfo = new LeagueItemRewardInfo(_activeBoost.Params, 1);
                _iconWidget.Setup(rewardInfo, false, false);
                _iconWidget.HideLabels();
            }
            else if (_boostInfo != null && !string.IsNullOrEmpty(_boostInfo.ItemId))
            {
                var boostItem = GameParams.Instance.GetItem(_boostInfo.ItemId);
                var rewardInfo = new LeagueItemRewardInfo(boostItem, 0);
                _iconWidget.Setup(rewardInfo, false, false);
                _iconWidget.HideLabels();
            }

            _iconBuffed.gameObject.SetActive(false);
            // The buffed texture is hidden in every case; the default texture is shown only when
            // the boost is inactive.
            _iconDefault.gameObject.SetActive(!boostActive);

            _frameBuffed.SetActive(boostActive);

            
            _frame.spriteName = CommonUIHelpers.GetBuffFrame(boostActive);
        }
        
        private void SetupMonochromeIcon(GameParameters.BoostTypes boostType, GameParameters.ItemParams itemParams)
        {
            // Unlike SetupIcon, the item widget is shown regardless of activity, and both plain
            // textures and the buffed frame stay hidden.
            var boostItem = GameParams.Instance.GetItem(itemParams.Id);
            var rewardInfo = new LeagueItemRewardInfo(boostItem, 0);
            _iconWidget.gameObject.SetActive(true);
            _iconWidget.Setup(rewardInfo, false, true);
            _iconWidget.HideLabels();

            _iconBuffed.gameObject.SetActive(false);
            _iconDefault.gameObject.SetActive(false);

            _frameBuffed.SetActive(false);
            

            _frame.spriteName = CommonUIHelpers.GetBuffFrame(false);
        }

        private void SetupContent(GameParameters.BoostTypes boostType, bool boostActive, string boostItemId)
        {
            _title.text = CommonUIHelpers.GetBuffName(boostType);
            _description.text = CommonUIHelpers.GetBuffDescription(boostType);

            // The title is hidden for a timed active boost, where the time label takes its place;
            // static boosts keep the title and never show time.
            _title.gameObject.SetActive(!boostActive || _staticBoost);
            _timeLeft.gameObject.SetActive(boostActive && !_staticBoost);
            
            if (!boostActive)
            {
                _background.spriteName = CommonUIHelpers.GetItemGradeBackground(GameParameters.ItemGrade.Common, true);
            }
            else
            {
                // An active boost needs boostItemId to resolve to an item, because its grade and
                // name are read straight from the result.
                var boostItem = GameParams.Instance.GetItem(boostItemId);
                _background.spriteName = CommonUIHelpers.GetItemGradeBackground(boostItem.ItemGrade, false);
                _description.text = NItemsLocalizationHelper.GetItemName(boostItem);

                _timeLeft.text = GetTimeString();
            }

            // Height is reset to 64 before measuring so an earlier, taller tooltip does not carry
            // over. If the description's bottom edge then falls below the widget's, the height
            // becomes 24 plus the description height; for example, a 70-high description gives 94.
            Widget.height = 64;
            _description.ProcessText(false, true);
            _description.UpdateAnchors();

            if(_description.worldCorners[0].y < Widget.worldCorners[0].y)
            {
                Widget.height = 24 + _description.height;
            }
        }

        private string GetTimeString()
        {
            if(_staticBoost)
                return string.Empty;

            var remainingTime = GetRemainingTime();
            return TimeFormatHelper.ApplyFormatTime(remainingTime, NFormatHelperEnums.ValueFormatTime.Process);
        }

        private System.TimeSpan GetRemainingTime()
        {
            // A live buff takes precedence over the info object; with neither, zero is returned.
            if (_activeBoost != null)
            {
                return _activeBoost.RemainingTime;
            }

            if (_boostInfo != null)
            {
                return _boostInfo.RemainingTime; 
            }

            return System.TimeSpan.Zero;
        }

        private void Update()
        {
            // Each frame, the time label is rewritten while either source is active.
            var boostIsActive = _activeBoost != null && _activeBoost.IsActive;
            var boostInfoIsActive = _boostInfo != null && _boostInfo.Active;
            if (boostIsActive || boostInfoIsActive)
            {
                _timeLeft.text = GetTimeString();
            }

            var boostStopped = _activeBoost != null && !_activeBoost.IsActive;
            // Info counts as stopped only if it was shown active, so a tooltip opened for an
            // inactive boost stays open. Clearing _activeBoost and _showAsActive makes the hide
            // fire once.
            var boostInfoStopped = _boostInfo != null && !_boostInfo.Active && _showAsActive;
            if (boostStopped || boostInfoStopped)
            {
                _activeBoost = null;
                _showAsActive = false;
                StandaloneWidgetHelper.HideTooltip();
            }
        }
    }
}
