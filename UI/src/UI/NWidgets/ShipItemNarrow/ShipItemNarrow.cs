/*
 * A selectable row for one ship type that shows how many units are selected and how many remain on
 * the player's planet. Init stores the ship id, mode and starting selection, reads capacity and HP
 * from GameParams, computes the available count and draws the counters. Each frame, Update
 * re-reads the planet. Bunker mode mirrors the bunker fleet as the selection; StarGate mode
 * re-clamps the selection only when availability changes. ToMax and UnMax remember and restore the
 * pre-max selection, and clicks go out through replaceable delegates.
 */
using Client.Monitors;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NSubScreens;
using UnityEngine;

namespace UI.NWidgets.ShipItemNarrow
{
    public class ShipItemNarrow : GameEventsMonoBehaviourMonitor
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
        private QUATELOR.Localization.QUATELORLabelLocale  _labelName;

        [SerializeField]
        private UISprite _uiSpriteCountTop;

        [SerializeField]
        private UISprite _uiSpriteCountBottom;

        [SerializeField]
        private UILabel _labelCountTop;

        [SerializeField]
        private UILabel _labelCountBottom;

        /////////////////////////////////////////////////
        // public refs
        public System.Action<ShipItemNarrow, string> OnWidgetClicked = (item, ship) => { };

        /// <summary>
        /// Default opens the unit info screen with the parameters for the clicked ship id.
        /// </summary>
        public System.Action<string> OnInfoClicked = (string shipId) =>
        {
            QUATELOR.QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.UnitInfo,
                                  new UI.NSubScreens.NUnitInfoSubScreen.SSParamsUnitInfo(GameParams.Instance.GetUnitParams(shipId)));
        };

        /////////////////////////////////////////////////
        // local refs
        private string _shipId;
        private bool _isMax;
        private int _selectedCount;
        private int _availableCount;
        /// <summary>
        /// Selection saved by ToMax, restored by UnMax after clamping to the current availability.
        /// </summary>
        private int _beforeMaxAmount;
        private long _capacity;
        private long _hp;
        private ShipItemNarrowType _shipItemNarrowType;

        /////////////////////////////////////////////////
        // public methods
        public void OnWidgetClick()
        {
            OnWidgetClicked(this, _shipId);
        }
       
        public void OnButtonInfoClick()
        {
            OnInfoClicked(_shipId);
        }

        /// <summary>
        /// _shipItemNarrowType and _selectedCount must be set before CalculateAvailableCount, since
        /// it branches on the type and Mcc mode returns _selectedCount.
        /// </summary>
        public void Init(UserPlanet userPlanet, string shipId, ShipItemNarrowType shipItemNarrowType, int selectedCount = 0)
        {
            _shipId = shipId;
            _shipItemNarrowType = shipItemNarrowType;
            _selectedCount = selectedCount;
            // Localization key, e.g. "Unit_Name_Cruiser".
            _labelName.Id= "Unit_Name_" + _shipId;

            _availableCount = CalculateAvailableCount();

            _capacity = GameParams.Instance.GetUnitParams(shipId).Capacity;
            _hp = GameParams.Instance.GetUnitParams(shipId).Hp;

            InitIcon();

            UpdateCountersUI();
        }

        public int SelectedCount
        {
            get { return _selectedCount; }
        }

        public bool IsMax
        {
            get { return _isMax; }
        }

        public long TotalCapacity
        {
            // Capacity 500 with 3 selected gives 1500; long keeps large totals from overflowing
            // int.
            get { return _capacity * _selectedCount; }
        }

        public long TotalHP
        {
            get { return _hp * _selectedCount; }
        }

        public int PlanetCount
        {
            get { return _availableCount; }
        }

        public string ShipId
        {
            get { return _shipId; }
        }

        public void UpdateSelectedCount(int selectedCount, bool isMax)
        {
            // The max flag is toggled first. The passed count then replaces whatever ToMax or
            // UnMax set, clamped to availability: 12 requested with 8 available gives 8.
            if (isMax && !_isMax)
            {
                ToMax();
            }
            else if (!isMax && _isMax)
            {
                UnMax();
            }

            _selectedCount = selectedCount;
            _selectedCount = Mathf.Min(_selectedCount, _availableCount);
            UpdateCountersUI();
        }

        public void ToMax()
        {
            _beforeMaxAmount = _selectedCount;
            _selectedCount = _availableCount;
            _isMax = true;
            UpdateCountersUI();
        }

        public void UnMax()
        {
            // Saved 5 with only 3 now available restores 3.
            _selectedCount = Mathf.Min(_beforeMaxAmount, _availableCount);
            _isMax = false;
            UpdateCountersUI();
        }

        /////////////////////////////////////////////////
        // base methods

        private void Update()
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            // With no planet loaded the row keeps its last values.
            if (userPlanet != null)
            {
                if (_shipItemNarrowType == ShipItemNarrowType.Bunker)
                {
                    _availableCount = CalculateAvailableCount();
                    // Bunker mode: availability is planet fleet plus bunker fleet, and the
                    // selection is whatever already sits in the bunker, recomputed every frame.
                    _selectedCount = userPlanet.BunkerBuilding.Fleet.GetUnitCount(_shipId);
                    UpdateCountersUI();
                }
                else if (_shipItemNarrowType == ShipItemNarrowType.StarGate)
                {
                    int realAvailableCount = CalculateAvailableCount();

                    // StarGate mode writes only when availability changes, so the player's
                    // selection is not overwritten every frame. A max selection follows the new
                    // availability; otherwise it is clamped. Mcc mode is not refreshed here.
                    if (realAvailableCount != _availableCount)
                    {
                        _availableCount = realAvailableCount;

                        if (!_isMax)
                        {
                            _selectedCount = Mathf.Min(_selectedCount, _availableCount);
                        }
                        else
                        {
                            _selectedCount = _availableCount;
                        }
                        
                        UpdateCountersUI();
                    }
                }
            }
        }

        private int CalculateAvailableCount()
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;
            if(_shipItemNarrowType == ShipItemNarrowType.Bunker)
            {
                return userPlanet.Fleet.GetUnitCount(_shipId)+ userPlanet.BunkerBuilding.Fleet.GetUnitCount(_shipId);
            }
            else if(_shipItemNarrowType == ShipItemNarrowType.Mcc)
            {
                // Mcc availability equals the current selection, so after Init the selection can
                // never grow past the initial count.
                return _selectedCount;
            }
            else if(_shipItemNarrowType == ShipItemNarrowType.StarGate)
            {
                return userPlanet.Fleet.GetUnitCount(_shipId);
            }

            return _selectedCount;
        }

        /////////////////////////////////////////////////
        // private methods

        private void UpdateCountersUI()
        {
            // Both selected and remaining positive: the top orange badge shows the remainder and
            // the bottom blue one the selection, e.g. 10 available with 4 selected shows 6 over 4.
            if (_selectedCount > 0 && _availableCount - _selectedCount > 0)
            {
                _uiSpriteCountTop.gameObject.SetActive(true);
                _uiSpriteCountBottom.gameObject.SetActive(true);
                _uiSpriteCountTop.color = QUATELOR.Common.Helpers.NConstants.NViewConstants.ORANGE;
                _uiSpriteCountBottom.color = QUATELOR.Common.Helpers.NConstants.NViewConstants.BLUE;
                _labelCountTop.color = QUATELOR.Common.Helpers.NConstants.NViewConstants.ORANGE_TEXT;
                _labelCountBottom.color = QUATELOR.Common.Helpers.NConstants.NViewConstants.BLUE_TEXT;
                _labelCountTop.text = (_availableCount - _selectedCount).ToString();
                _labelCountBottom.text = _selectedCount.ToString();
            }
            else if (_selectedCount > 0 || _availableCount - _selectedCount > 0)
            {
                _uiSpriteCountTop.gameObject.SetActive(false);
                _uiSpriteCountBottom.gameObject.SetActive(true);
                _uiSpriteCountBottom.color = _selectedCount > 0 ? QUATELOR.Common.Helpers.NConstants.NViewConstants.BLUE : QUATELOR.Common.Helpers.NConstants.NViewConstants.ORANGE;
                _labelCountBottom.color = _selectedCount > 0 ? QUATELOR.Common.Helpers.NConstants.NViewConstants.BLUE_TEXT : QUATELOR.Common.Helpers.NConstants.NViewConstants.ORANGE_TEXT;
                _labelCountBottom.text = (_selectedCount > 0 ? _selectedCount : _availableCount - _selectedCount).ToString();
            }
            else
            {
                _uiSpriteCountTop.gameObject.SetActive(false);
                _uiSpriteCountBottom.gameObject.SetActive(false);
            }
        }

        private void InitIcon()
        {
            _uiSpriteIcon.spriteName = IconsHelper.GetUnitSpriteName(GameParams.Instance.GetUnitParams(_shipId), IconsHelper.SpriteSizeType.XLarge, IconsHelper.SpriteColorType.Default);
            _uiSpriteIcon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            // Free aspect with a fixed 96x96 size makes every unit icon the same size whatever the
            // sprite's own shape.
            _uiSpriteIcon.SetDimensions(96, 96);
        }

    }
}
