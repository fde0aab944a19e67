/*
 * Builds one tier section of the corporation members list. Activate takes the tier's member list,
 * creates a row per member, and colors the header by tier. The header shows Roman numerals, or the
 * leader badge for the leader tier. The models in _usersModelsInTier and the row objects in
 * _visibleMembers are kept in step by AddUser and RemoveUser. Each of those ends in Recalculate,
 * which lays out the grid, refreshes the online count and resizes the container to one row height
 * per member. After Activate, the grid orders rows by descending power.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Utilities.GameObject;
using DG.Tweening;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UI.NWidgets.V2;
using UnityEngine;
using Client.Helpers;
using SA.Shared.Logic.Storable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMembersTierScript : MonoBehaviour
    {
        #region Unity Scene Members
        [SerializeField]
        protected GameObject ElementPrefab;
        [SerializeField]
        protected UIGrid Table;
        [SerializeField]
        protected GameObject ParentObject;
        [SerializeField]
        protected UIButton BackSprite;
        [SerializeField]
        protected UILabel MembersCountLabel;
        [SerializeField]
        protected UILabel TierSalaryLabel;
        [SerializeField]
        protected UISprite ToggleArrowSprite;
        [SerializeField]
        protected UISprite SalaryBackground;
        [SerializeField]
        private UIWidget _leaderWidget;
        [SerializeField]
        private NWidgetPowerVolume _onlineWidget;
        [SerializeField]
        protected UISprite MemberIcon;
        [SerializeField]
        protected UISprite FirstNumberSprite;
        [SerializeField]
        protected UISprite SecondNumberSprite;
        [SerializeField]
        protected UISprite ThirdNumberSprite;
        [SerializeField]
        protected UISprite FourthNumberSprite;
        [SerializeField]
        protected UISprite NumericSprite;
        [SerializeField]
        protected GameObject ChildPrefab;
        [SerializeField]
        private UITable NumeralsTable;
        [SerializeField]
        private UIGrid NumeralsGrid;
        #endregion

        #region Other Members
        /// <summary>
        /// Holds the raw tier index passed to Activate; header numerals use the converted number
        /// instead.
        /// </summary>
        public int Tier { get; set; }
        private UIScrollView _parentScrollView;
        /// <summary>
        /// Grid cell height rounded to whole pixels; also the per-member height used for the
        /// container.
        /// </summary>
        private int RowHeight
        {
            get
            {
                return Mathf.RoundToInt(Table.cellHeight);
            }
        }

        /// <summary>
        /// Row objects in step with _usersModelsInTier; each AddUser call appends one row.
        /// </summary>
        private readonly List<CorporationMembersTierObject> _visibleMembers = new List<CorporationMembersTierObject>();
        /// <summary>
        /// The caller's own list, not a copy, so Release clearing it also empties the caller's
        /// collection.
        /// </summary>
        private List<CorporationMemberFullViewModel> _usersModelsInTier;
        private CorporationMembersScreenElementsPool _pool;
        private CorporationMembersScreen _screen;
        private bool _isExpanded;
        private bool _isLeader;

        /// <summary>
        /// Set true by Activate and set false only by RemoveUser when the tier becomes empty.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return _isExpanded;
            }
        }

        private UIWidget _expanderWidget;
        public UIWidget ExpanderWidget
        {
            get
            {
                // Fetches the widget on first access and caches it in the field.
                return _expanderWidget ?? (_expanderWidget = GetComponent<UIWidget>());
            }
        }

        #endregion

        #region Methods
        public void Activate(List<CorporationMemberFullViewModel> collection,
                                    CorporationMembersScreen screen,
                                    CorporationMembersScreenElementsPool pool,
                                    int tierIndex,
                                    int salary,
                                    bool isLeader,
                                    UIScrollView parentScrollView = null)
        {
            _parentScrollView = parentScrollView;
            _usersModelsInTier = collection;
            _pool = pool;
            _screen = screen;
            _isLeader = isLeader;
            Tier = tierIndex;
            // Runs before the sorting and expanded flag below are set. Rows created here are
            // sorted by power only from the Recalculate at the end of Activate.
            InitMembersList();
            // Converts the index into the number shown in the header; a result of 1 selects the
            // green palette below.
            var tier = ConvertTierIndexToNumber(tierIndex);
            _leaderWidget.gameObject.SetActive(_isLeader);
            _onlineWidget.gameObject.SetActive(!_isLeader);
            Color color;
            Color labelColor;
            if (_isLeader)
            {
                MemberIcon.color = NColoursHelper.HexToColor("fffd68");
                MembersCountLabel.text = NLocaleSystem.GetString("corporationmain_leader");
                color = SharedSpriteHelper.SharedToColor(new SharedColor(255, 209, 69, 255));
                labelColor = SharedSpriteHelper.SharedToColor(new SharedColor(253, 254, 144, 255));
            }
            else
            {
                MemberIcon.color = Color.white;
                UpdateUsersCount();
                color = tier == 1 ? SharedSpriteHelper.SharedToColor(new SharedColor(69, 255, 148, 255)) : SharedSpriteHelper.SharedToColor(new SharedColor(69, 139, 255, 255));
                labelColor = tier == 1 ? SharedSpriteHelper.SharedToColor(new SharedColor(153, 238, 153, 255)) : SharedSpriteHelper.SharedToColor(new SharedColor(144, 214, 254, 255));
            }

            SetRomanNumerals(tier);
            NumericSprite.color = color;
            BackSprite.defaultColor = color;
            BackSprite.hover = color;
            BackSprite.pressed = color;
            MembersCountLabel.color = labelColor;
            TierSalaryLabel.color = labelColor;
            // The salary background reuses the tier color at 8 percent opacity.
            SalaryBackground.color = new Color(color.r, color.g, color.b, 0.08f);
            TierSalaryLabel.text = salary.ToString();

            Table.sorting = UIGrid.Sorting.Custom;
            Table.onCustomSort = MembersSort;
            ToggleArrowSprite.gameObject.SetActive(false);
            // The arrow is reset after setting this flag because the Reposition calls during
            // InitMembersList may have flipped it while the flag was still false.
            _isExpanded = true;
            ToggleArrowSprite.flip = UIBasicSprite.Flip.Nothing;
            Recalculate();
        }

        /// <summary>
        /// Reverses the index order. Example: with a maximum tier of 5, index 5 maps to 1 and index
        /// 1 maps to 5.
        /// </summary>
        private int ConvertTierIndexToNumber(int tierIndex)
        {
            return
                1 +
                GameParams.Instance.GetMaxCorporationEfficiencyTier() -
                tierIndex;
        }

        /// <summary>
        /// Lays out the grid, updates the count and height, then lays out again so the rows are
        /// positioned after the container has taken its new height.
        /// </summary>
        private void Recalculate()
        {
            Reposition();
            UpdateUsersCount();
            UpdateContainerHeight();
            Reposition();
        }

        public void SetWidth(int width)
        {
            // The getter runs before the height argument is read, so _expanderWidget is already
            // cached when its height is read.
            ExpanderWidget.SetDimensions(width, _expanderWidget.height);
        }

        public void OnClick()
        {
        }

        /// <summary>
        /// Only shows the rows when expanded and only flips the arrow when collapsed; it never
        /// hides ParentObject itself.
        /// </summary>
        public void Reposition()
        {
            if (_isExpanded)
            {
                ParentObject.SetActive(true);
            }

            if (!_isExpanded)
            {
                ToggleArrowSprite.flip = UIBasicSprite.Flip.Vertically;
            }

            // Re-enables the grid before repositioning in case it was disabled.
            Table.enabled = true;
            Table.Reposition();
        }

        public void SetRomanNumerals(int tier)
        {
            if (_isLeader)
            {
                return;
            }
            FirstNumberSprite.gameObject.SetActive(true);
            switch (tier)
            {
                case 1:
                    FirstNumberSprite.spriteName = "common_numeric_I_D";
                    break;
                case 2:
                    FirstNumberSprite.spriteName = "common_numeric_I_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_I_D";
                    break;
                case 3:
                    FirstNumberSprite.spriteName = "common_numeric_I_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_I_D";
                    ThirdNumberSprite.gameObject.SetActive(true);
                    ThirdNumberSprite.spriteName = "common_numeric_I_D";
                    break;
                case 4:
                    FirstNumberSprite.spriteName = "common_numeric_I_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_V_D";
                    break;
                case 5:
                    FirstNumberSprite.spriteName = "common_numeric_V_D";
                    break;
                case 6:
                    FirstNumberSprite.spriteName = "common_numeric_V_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_I_D";
                    break;
                case 7:
                    FirstNumberSprite.spriteName = "common_numeric_V_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_I_D";
                    ThirdNumberSprite.gameObject.SetActive(true);
                    ThirdNumberSprite.spriteName = "common_numeric_I_D";
                    break;
                case 8:
                    FirstNumberSprite.spriteName = "common_numeric_V_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_I_D";
                    ThirdNumberSprite.gameObject.SetActive(true);
                    ThirdNumberSprite.spriteName = "common_numeric_I_D";
                    FourthNumberSprite.gameObject.SetActive(true);
                    FourthNumberSprite.spriteName = "common_numeric_I_D";
                    break;
                case 9:
                    FirstNumberSprite.spriteName = "common_numeric_I_D";
                    SecondNumberSprite.gameObject.SetActive(true);
                    SecondNumberSprite.spriteName = "common_numeric_X_D";
                    break;
                case 10:
                    FirstNumberSprite.spriteName = "common_numeric_X_D";
                    break;
            }
            // Sizes each sprite to its source image before the table lays them out side by side.
            FirstNumberSprite.MakePixelPerfect();
            SecondNumberSprite.MakePixelPerfect();
            ThirdNumberSprite.MakePixelPerfect();
            FourthNumberSprite.MakePixelPerfect();
            NumeralsTable.Reposition();
        }

        /// <summary>
        /// Destroys every row object and empties both lists; the tier cannot be reused until
        /// Activate supplies a new collection.
        /// </summary>
        public void Release()
        {
            foreach (var member in _visibleMembers)
            {
                NGUITools.Destroy(member.gameObject);
            }

            _visibleMembers.Clear();
            _usersModelsInTier.Clear();
        }

        public bool HasMember(int userId)
        {
            // Linear search by user id over the tier's models.
            return _usersModelsInTier.FirstOrDefault(m => m.Info.UserId == userId) != null;
        }

        public void AddUser(CorporationMemberFullViewModel member)
        {
            // Skips adding the model when it is already listed; InitMembersList relies on this
            // because it passes models that are already in the list.
            if (!HasMember(member.Info.UserId))
            {
                _usersModelsInTier.Add(member);
            }

            var childObject = GameObjectUtilities.Instantiate(ChildPrefab);

            var widget = childObject.GetComponent<UIWidget>();
            // New rows take the section's current width and a fixed height of 110.
            widget.SetDimensions(Convert.ToInt32(ExpanderWidget.width), 110);
            widget.pivot = UIWidget.Pivot.TopLeft;

            var row = childObject.GetComponent<CorporationMembersTierObject>();
            // Rows get the shared pool and the screen's popup and tooltip callbacks.
            row.Init(member, _pool, _screen.ShowInteractionPopupObject, _screen.ShowToolTip, _parentScrollView);
            row.Ready();
            NGUITools.SetParent(childObject, Table.gameObject);
            // This position is provisional; the Recalculate below repositions the grid.
            childObject.transform.position = new Vector3(0, _usersModelsInTier.Count * RowHeight);
            _visibleMembers.Add(row);
            Recalculate();
        }

        public CorporationMemberFullViewModel RemoveUser(int userId)
        {
            // Returns the removed model, or null when the user is not in this tier.
            var result = _usersModelsInTier.FirstOrDefault(x => x.Info.UserId == userId);
            if (result != null)
            {
                _usersModelsInTier.Remove(result);
            }

            var toRemove = _visibleMembers.FirstOrDefault(x => x.UserId == userId);
            if (toRemove != null)
            {
                // The row releases its own resources and is hidden before it is destroyed, so it
                // no longer shows during the Recalculate.
                toRemove.Release();
                toRemove.gameObject.SetActive(false);
                _visibleMembers.Remove(toRemove);

                NGUITools.Destroy(toRemove.gameObject);
            }

            Recalculate();

            // An emptied tier is marked collapsed; the arrow flips on the next Reposition.
            if (_usersModelsInTier.Count == 0)
            {
                _isExpanded = false;
            }

            return result;
        }

        private void InitMembersList()
        {
            // The list does not grow during this loop because AddUser finds every model already
            // present.
            for (int i = 0; i < _usersModelsInTier.Count; i++)
            {
                AddUser(_usersModelsInTier[i]);
            }

            UpdateContainerHeight();
        }

        private void UpdateContainerHeight()
        {
            // Example: 4 members with a cell height of 110 give a 440-pixel container; an empty
            // tier gets height 0.
            var containerHeight = _usersModelsInTier.Count * RowHeight;
            var backSpriteWidget = (UIWidget)ParentObject.GetComponent(typeof(UIWidget));
            backSpriteWidget.height = containerHeight;
        }

        private void UpdateUsersCount()
        {
            if (!_isLeader)
            {
                // Shows "online/total", such as "2/5". Online uses the same three-minute window as
                // the member rows, and the viewer always counts as online.
                string userLabelPartFull =
                    $"{_usersModelsInTier.Count(z => SharedTime.Instance.Now - z.Info.LastOnline < TimeSpan.FromMinutes(3) || GameClient.Instance.User.Id == z.Info.UserId)}/{_usersModelsInTier.Count}";
                _onlineWidget.SetupTextValue(userLabelPartFull);
            }
        }

        private int MembersSort(Transform transformA, Transform transformB)
        {
            var a = transformA.GetComponent<CorporationMembersTierObject>();
            var b = transformB.GetComponent<CorporationMembersTierObject>();
            // Compares b to a so that higher power sorts first.
            return b.UserPower.CompareTo(a.UserPower);
        }
        #endregion
    }
}
