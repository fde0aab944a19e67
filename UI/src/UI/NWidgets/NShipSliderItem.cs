/*
 * Drives one ship row of a fleet selection list, where a slider chooses how many ships of one type
 * to pick and labels show the picked and remaining counts. Set stores the ship id and sizes the
 * slider to the ships on the planet plus those in its bunker. It also computes per-ship cargo
 * capacity with the user's bonus applied. Update keeps the slider maximum in step with that count
 * each frame. ToMax jumps to the maximum and UnMax returns to the earlier amount.
 */
using Client.Monitors;
using QUATELOR;
using  QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Sliders;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;
using UI.NSubScreens;

namespace UI.NWidgets
{
    public class NShipSliderItem : GameEventsMonoBehaviourMonitor
    {
        [SerializeField] private UISprite _spriteIcon;
        [SerializeField] private UILabel _labelBalance;
        [SerializeField] private UILabel _labelSelectedAmount;
        [SerializeField] private QUATELORLabelLocale _labelName;
        [SerializeField] private NSliderWrapper _slider;
        
        private string _shipId;
        private int _beforeMaxAmount;

        private bool IsMax
        {
            get { return _slider.CurrentValue == _slider.MaxValue; }
        }

        private long _capacity;
        /// <summary>
        /// Total cargo for the current selection; for example, 3 ships with capacity 50 give 150.
        /// </summary>
        public long Capacity { get { return _capacity * Amount; } }
        public int Amount { get { return _slider.CurrentValue; } }

        public string ShipId { get { return _shipId; } }
        
        public void OnInfoClick()
        {
            QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo, new UI.NSubScreens.NUnitInfoSubScreen.SSParamsUnitInfo (GameParams.Instance.GetUnitParams(_shipId)));
        }

        public void Set(string shipId, UserPlanet userPlanet, int minCountToPerform = 0)
        {
            Init();

            _shipId = shipId;
            // Ships kept in the planet's bunker count as available alongside the planet fleet.
            int count = UserPlanet.Fleet.GetUnitCount(_shipId) + UserPlanet.BunkerBuilding.Fleet.GetUnitCount(_shipId);

            _slider.ConfigureSlider(0, count, minCountToPerform, count, minCountToPerform, true);

            _capacity = GameParams.Instance.GetUnitParams(_shipId).Capacity;
            _capacity = GameClient.Instance.User.Bonuses.ApplyBonusTo(_capacity, BoostTypes.FleetResourceCapacity, _shipId);

            UpdateNameLabel();
            UpdateIcon();
        }
        
        public void SetPlanet(UserPlanet userPlanet)
        {
            Init();
        }
        
        public void ToMax()
        {
            _beforeMaxAmount = _slider.CurrentValue;
            _slider.CurrentValue = _slider.MaxValue;
        }

        public void UnMax()
        {
            // Clamped so that a remembered amount cannot exceed a maximum that has since been
            // reduced.
            _slider.CurrentValue = Mathf.Min(_beforeMaxAmount, _slider.MaxValue);
        }
        
        private void Update()
        {
            if (UserPlanet == null)
            {
                return;
            }
            int count = UserPlanet.Fleet.GetUnitCount(_shipId) + UserPlanet.BunkerBuilding.Fleet.GetUnitCount(_shipId);
            _slider.MaxValue = count;
            // While the selection sits at the maximum, it stays pinned there as the count changes.
            // A remembered pre-max amount equal to the current value is raised to the new maximum
            // as well.
            if (IsMax)
            {
                if (_beforeMaxAmount == _slider.CurrentValue)
                {
                    _beforeMaxAmount = _slider.MaxValue;
                }
                _slider.CurrentValue = _slider.MaxValue;
            }

            _labelSelectedAmount.text = _slider.CurrentValue.ToString();
            _labelBalance.text = (count - _slider.CurrentValue).ToString();
        }

        private void UpdateNameLabel()
        {
            _labelName.Id = "Unit_Name_" + _shipId;
        }

        private void UpdateIcon()
        {
            _spriteIcon.spriteName = IconsHelper.GetUnitSpriteName(GameParams.Instance.GetUnitParams(_shipId));
            
            UISpriteData atlasSprite = _spriteIcon.GetAtlasSprite();
            if (atlasSprite == null)
            {
                return;
            }
            // Sets height from width to keep the sprite's padded aspect ratio; for example, width
            // 100 and a 50 by 25 sprite with no padding give height 50. The 1f forces float
            // division.
            _spriteIcon.height = (int)(_spriteIcon.width * (atlasSprite.height + atlasSprite.paddingTop + atlasSprite.paddingBottom) * 1f / (atlasSprite.width + atlasSprite.paddingLeft + atlasSprite.paddingRight));
        }
    }
}
