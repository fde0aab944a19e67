/*
 * Displays one unit type in a fleet list. Init stores the unit id and selected count, sets the
 * icon sprite at its native size and writes the count label. The info button opens the unit info
 * screen for that id. Init must run before the info button is used, since both lookups rely on
 * _shipId.
 */
using Client.Monitors;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;
using QUATELOR;
using UI.NScreens;

namespace UI.NScreens.NMccScreen.Widgets
{
    public class FleetUnitItem : GameEventsMonoBehaviourMonitor
    {
        public enum ShipItemNarrowType
        {
            Bunker,
            StarGate,
            Mcc
        }

        [SerializeField]
        private UISprite _uiSpriteIcon;

        [SerializeField]
        private UILabel _labelCountBottom;

        private string _shipId;

        private int _selectedCount;

        public void OnButtonInfoClick()
        {
            // Unit params are looked up again on each click from the stored id.
            var unitInfoParams = new UI.NSubScreens.NUnitInfoSubScreen.SSParamsUnitInfo(GameParams.Instance.GetUnitParams(_shipId));
            QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.UnitInfo, unitInfoParams);
        }

        public void Init(SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet userPlanet, string shipId,
            ShipItemNarrowType shipItemNarrowType, int selectedCount = 0)
        {
            _shipId = shipId;
            _selectedCount = selectedCount;
            InitIcon();
            UpdateCountersUI();
        }
        
        private void UpdateCountersUI()
        {
            _labelCountBottom.text = _selectedCount.ToString();
        }

        private void InitIcon()
        {
            _uiSpriteIcon.spriteName = IconsHelper.GetUnitSpriteName(GameParams.Instance.GetUnitParams(_shipId),
                IconsHelper.SpriteSizeType.XLarge, IconsHelper.SpriteColorType.Default);
            // A free aspect lets width and height be set independently below.
            _uiSpriteIcon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            var spriteData = _uiSpriteIcon.GetAtlasSprite();
            // If the atlas has no sprite of that name, the widget keeps its current size.
            if (spriteData == null)
            {
                return;
            }
            _uiSpriteIcon.height = spriteData.height;
            _uiSpriteIcon.width = spriteData.width;
        }
    }
}
