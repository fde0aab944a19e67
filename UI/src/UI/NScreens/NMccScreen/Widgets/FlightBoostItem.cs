using UnityEngine;
using System.Linq;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NMccScreen.Model;
using UI.NScreens.ShipyardScreen.Tooltips;
using Assets.Scripts.UI.Helpers;
using SA.Shared.Logic.Storable.Reports;

namespace UI.NScreens.NMccScreen.Widgets
{
    /// <summary>
    /// Shows one boost slot of a flight, switching between an active and an inactive look. Setup
    /// stores the boost info and type, picks the grade background and state, and loads the icons.
    /// The active icon comes from the user's own buff of that type, or else from the boost's item.
    /// The inactive icon comes from the boost type alone. Update reapplies the state every frame,
    /// so a boost that turns on or off shows without another Setup. Hovering shows a buff tooltip
    /// through the TooltipVisibilityController on the same object, which Start requires.
    /// </summary>
    public class FlightBoostItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject _activeState;

        [SerializeField]
        private GameObject _inactiveState;

        [SerializeField]
        private GameObject _fxParticles;

        [SerializeField]
        private UISprite _activeBackground;

        [SerializeField]
        private NWidgetTextureLoader _widgetTextureLoaderActive;

        [SerializeField]
        private NWidgetTextureLoader _widgetTextureLoaderInactive;

        [SerializeField]
        private UILabel _tooltipContentPrefab;

        /// <summary>
        /// The type is kept apart from the info so the slot can still show an icon and tooltip for
        /// its type when the info is null.
        /// </summary>
        private BoostTypes _boostTypes;
        private IBoostInfo _boostInfo;

        public void Setup(IBoostInfo info, BoostTypes boostTypes)
        {
            _boostInfo = info;
            _boostTypes = boostTypes;

            SetGradeSprites();
            SetStatus();

            if (_widgetTextureLoaderActive != null && _boostInfo != null)
            {
                // A buff the user currently holds takes priority over the item named in the info,
                // and only the first buff of that type is used.
                var buff = GameClient.Instance.User.Buffs.GetBuffsOfType(_boostInfo.Type).FirstOrDefault();
                if (buff != null)
                {
                    var leagueRewardInfo = new LeagueItemRewardInfo(buff.Params, 1);
                    _widgetTextureLoaderActive.LoadTexture(leagueRewardInfo.IconSpriteName.ToLower());
                }
                else if (!string.IsNullOrEmpty(_boostInfo.ItemId))
                {
                    var itemParam = GameParams.Instance.GetItem(_boostInfo.ItemId);
                    var leagueRewardInfo = new LeagueItemRewardInfo(itemParam, 0);
                    _widgetTextureLoaderActive.LoadTexture(leagueRewardInfo.IconSpriteName.ToLower());
                }
            }

            // This icon is loaded whether or not info exists, so an empty slot still shows which
            // boost type it stands for.
            if (_widgetTextureLoaderInactive != null)
            {
                _widgetTextureLoaderInactive.LoadTexture(CommonUIHelpers.GetBuffIconName(_boostTypes));
            }
        }

        public void ToggleFx(bool show)
        {
            if (_fxParticles == null) return;
            _fxParticles.SetActive(show);
        }

        private void SetGradeSprites()
        {
            if (_boostInfo == null)
            {
                // Empty slots fall back to the grade C background.
                _activeBackground.spriteName =
                    CommonUIHelpers.GetItemGradeBackground(ItemGrade.C, false);
                return;
            }

            var itemParams = GameParams.Instance.GetItem(_boostInfo.ItemId);
            // If the item id is unknown, the background keeps whatever sprite it had before.
            if (itemParams != null)
            {
                _activeBackground.spriteName =
                    CommonUIHelpers.GetItemGradeBackground(itemParams.ItemGrade, false);
            }
        }

        private void SetStatus()
        {
            if (_boostInfo == null)
            {
                _activeState.SetActive(false);
                _inactiveState.SetActive(true);
                return;
            }

            _activeState.SetActive(_boostInfo.Active);
            _inactiveState.SetActive(!_boostInfo.Active);
        }

        private void ShowTooltip()
        {
            // Without an item id, the tooltip describes only the boost type.
            if (_boostInfo != null && !string.IsNullOrEmpty(_boostInfo.ItemId))
                StandaloneWidgetHelper.ShowTooltipBuff(_boostInfo, gameObject,
                    TooltipContainer.TooltipPosition.Top, false);
            else
                ShowTooltipOnlyType();
        }

        private void ShowTooltipOnlyType()
        {
            var itemParam = new ItemParams();

            // Every item is visited, so when several share the buff type the last one wins. With
            // no match, itemParam stays the freshly constructed default.
            GameParams.Instance.ForEachItem(param =>
            {
                if (param.BuffType == _boostTypes)
                {
                    itemParam = param;
                }
            });

            var info = new ReportBoostInfo(new EntityInfo {Id = itemParam.Id});

            StandaloneWidgetHelper.ShowTooltipBuffType(info.Type, gameObject, TooltipContainer.TooltipPosition.Top,
                false);
        }

        private void OnEnable()
        {
            // Particles restart each time the object is enabled, after HideFx has turned them off.
            ToggleFx(true);
        }

        private void Start()
        {
            var container = GetComponent<TooltipVisibilityController>();
            container.ShowTooltip += ShowTooltip;
        }

        private void Update()
        {
            SetStatus();
        }

        public void OnDestroy()
        {
            if (_widgetTextureLoaderInactive != null)
                _widgetTextureLoaderInactive.Dispose();
        }
    }
}
