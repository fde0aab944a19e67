/*
 * Builds the info panel for a building or technology: a table with one row per level and, for
 * buildings, a list of the user's active buffs. Setup looks up the entity's parameters and builds
 * a list of string rows. Row 0 holds column titles and row i holds level i. It hands that list,
 * plus flags for the highlighted and final levels, to the LevelsInfo grid, then shows the panel
 * and refreshes its scroll views. Initialize wires the back button to the parent EntityScreen and
 * Release clears it again, so the two calls bracket each use.
 */
using QUATELOR.Common;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Grids;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using System.Collections.Generic;
using System.Linq;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens.NBuildingScreen
{
    public class NEntityAdditionalInfoPanel : MonoBehaviour
    {
        public UILabel LevelUpInfoLabel;
        public NTextDataGrid LevelsInfo;
        public NTextDataGrid BoostsInfo;
        public UIButton BackBtn;

        public UITable LevelsInfoTable;
        public NScrollView[] ScrollViews;
        /// <summary>
        /// Starts true and is reset in OnDisable, so the table is repositioned once in the first
        /// LateUpdate after the panel becomes active, after Setup has filled the grid in the same
        /// frame.
        /// </summary>
        private bool _tableLateUpdateRepositionNow = true;

        /// <summary>
        /// Set only by Initialize; OnBackBtnPressed dereferences it, so the back button must not
        /// fire before Initialize.
        /// </summary>
        private EntityScreen _superView;
        /// <summary>
        /// Parameters looked up in Setup; FillInBenefits reads them again for the
        /// LootGeneratorProduction cell.
        /// </summary>
        private PrerequisitesParams _currentEntity;

        void LateUpdate()
        {
            if (_tableLateUpdateRepositionNow)
            {
                LevelsInfoTable.Reposition();
                _tableLateUpdateRepositionNow = false;
            }
        }

        void OnDisable()
        {
            _tableLateUpdateRepositionNow = true;
        }

        /// <summary>
        /// Each call appends another handler; Release clears the whole onClick list.
        /// </summary>
        public void Initialize(EntityScreen superView)
        {
            _superView = superView;
            BackBtn.onClick.Add(new EventDelegate(OnBackBtnPressed));
        }

        public void Setup(string entityID, int level)
        {
            // Anchors are initialised before any content is built, so the scroll views are laid
            // out before OnContentRefreshed runs at the end.
            foreach (var scrollView in ScrollViews)
            {
                var panel = scrollView.GetComponent<UIRect>();
                panel.InitAnchors();
            }

            // A level of 0 is looked up as level 1, so an entity the user has not built still
            // shows level-1 info.
            _currentEntity = GameParams.Instance.GetEntity(entityID, level != 0 ? level : 1);

            // Info
            LevelUpInfoLabel.text = CommonUIHelpers.GetEntityInfo(_currentEntity);

            // LevelsInfo
            int maxParamsCount = 0;
            // These stay null when the entity is neither a building nor a technology, and are
            // passed to LevelsInfo.Setup as null.
            List<string[]> levelsInfoList = null;
            bool[] levelsSelected = null, lastLevels = null;

            if (_currentEntity is BuildingParams)
            {
                var buildingParams = (BuildingParams)_currentEntity;
                var parameter = buildingParams.Specialization;
                var boostsExist = SetupBoosts(parameter);

                var planet = GameClient.Instance.PlanetProvider.UserPlanet;
                var userEntity = planet.GetBuilding(entityID);

                // Level highlighting is only produced when the user's planet already has this
                // building; otherwise levelsSelected stays null.
                bool userBuilding = userEntity != null;
                Dictionary<int, BuildingParams> levelsInfo = GameParams.Instance.GetBuildingLevelsInfo(entityID);

                // Widest level in cells, not counting the level column; each row is allocated one
                // extra slot for that column.
                maxParamsCount = GetMaxBuildingParamsCount(levelsInfo);

                levelsInfoList = new List<string[]> {new string[maxParamsCount + 1]};

                // Column titles come from the boost dictionary of the first enumerated level, so
                // every row's columns follow that level's key order.
                FillInTitles(levelsInfo.ElementAt(0).Value.BuildingBoosts, levelsInfoList);
                bool addedResourceIcon = false;
                // Arrays are sized Count + 1 so index i lines up with row i; index 0, the title
                // row, stays false.
                levelsSelected = userBuilding ? new bool[levelsInfo.Count + 1] : null;
                lastLevels = new bool[levelsInfo.Count + 1];
                // Levels are read by key 1 to Count, so the dictionary's keys must be exactly that
                // range or the indexer throws.
                for (int i = 1; i <= levelsInfo.Count; i++)
                {
                    var levelParams = levelsInfo[i];
                    if (userBuilding)
                    {
                        // Marks the row matching the level argument; with level 0 no row is marked
                        // even though level-1 parameters were loaded.
                        levelsSelected[i] = levelParams.Level == level;
                    }

                    // Only the final row is flagged: with 5 levels the array length is 6, so only
                    // i = 5 matches.
                    lastLevels[i] = i == lastLevels.Length - 1;
                    levelsInfoList.Add(new string[maxParamsCount + 1]);

                    int column = 0;
                    levelsInfoList[i][column++] = levelsInfo[i].Level.ToString();
                    var dictionary = levelParams.BuildingBoosts;

                    // For this specialization, a level with no boosts replaces both the title row
                    // and this row with two-cell arrays: the level number and a localized benefit
                    // text.
                    if (parameter == BuildingParams.SpecializationType.HarmonizerStationRing && dictionary.Count == 0)
                    {
                        levelsInfoList[0] = new[] { NLocaleSystem.GetString("Common_Lvl"), " " };
                        levelsInfoList[i] = new[] { i.ToString(), NLocaleSystem.GetString("benefit_ansible_ring") };
                    }
                    else
                    {
                        FillInBenefits(dictionary, levelsSelected, levelsInfoList, i, ref column, ref addedResourceIcon, boostsExist);
                    }
                }
            }
            else if (_currentEntity is TechnologyParams)
            {
                // The level argument is overwritten with the user's own technology level, so the
                // highlighted row follows the user's progress, not the caller's value.
                level = GameClient.Instance.User.Technologies.GetTechnologyLevel(_currentEntity.Id);
                var userUpgradingTech = level > 0;
                var levelsInfo = GameParams.Instance.Technologies[entityID];
                maxParamsCount = GetMaxTechParamsCount(levelsInfo);

                levelsInfoList = new List<string[]> {new string[maxParamsCount + 1]};

                FillInTitles(levelsInfo.ElementAt(0).Value.TechBoosts, levelsInfoList);
                bool addedResourceIcon = false;
                levelsSelected = userUpgradingTech ? new bool[levelsInfo.Count + 1] : null;
                lastLevels = new bool[levelsInfo.Count + 1];
                for (int i = 1; i <= levelsInfo.Count; i++)
                {
                    var levelParams = levelsInfo[i];
                    if (userUpgradingTech)
                    {
                        levelsSelected[i] = levelParams.Level == level;
                    }
                    lastLevels[i] = i == lastLevels.Length - 1;
                    levelsInfoList.Add(new string[maxParamsCount + 1]);

                    int column = 0;
                    levelsInfoList[i][column++] = levelsInfo[i].Level.ToString();

                    FillInBenefits(levelParams.TechBoosts, levelsSelected, levelsInfoList, i, ref column, ref addedResourceIcon);
                }
            }
            // Row, cell, title, selected and unavailable cell prefabs are given by path;
            // levelsSelected and lastLevels are per-row flags indexed like levelsInfoList.
            LevelsInfo.Setup(levelsInfoList,
                             "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListRow",
                             "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListCell",
                             "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataTitleCell",
                             false,
                             null,
                             "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListSelectedCell",
                             levelsSelected,
                             "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListUnavailableCell",
                             lastLevels);

            // The panel is activated before the scroll views are refreshed, so they measure the
            // newly built content.
            gameObject.SetActive(true);
            foreach (var scrollView in ScrollViews)
            {
                scrollView.OnContentRefreshed();
            }
        }

        /// <summary>
        /// Writes the header row: "Common_Lvl" in column 0, then one title per boost key. A
        /// Resources value yields one title for each resource type with a positive amount. For
        /// example, a Resources boost with two positive types adds two columns.
        /// </summary>
        private void FillInTitles(Dictionary<BoostTypes, object> paramsDictionary, List<string[]> levelsInfoList)
        {
            int column = 0;
            levelsInfoList[0][column++] = NLocaleSystem.GetString("Common_Lvl");
            foreach (var pairs in paramsDictionary)
            {
                if (pairs.Value is Resources)
                {
                    var res = (Resources)pairs.Value;

                    foreach (var resourceType in System.Enum.GetValues(typeof(Resources.Type)))
                    {
                        if (res.GetValue((Resources.Type)resourceType) > 0)
                        {
                            levelsInfoList[0][column++] = CommonUIHelpers.GetResourceTitle(pairs.Key, (Resources.Type)resourceType);
                        }
                    }
                }
                else
                {
                    // Non-resource boosts use the key of the first entry GetTitle returns.
                    levelsInfoList[0][column++] = CommonUIHelpers.GetTitle(pairs.Key).ElementAt(0).Key;
                }
            }
        }

        /// <summary>
        /// Returns the largest cell count over all levels. For example, level 1 with a two-type
        /// Resources boost plus one number gives 3, and level 2 gives 4, so 4 is returned and rows
        /// get 5 slots.
        /// </summary>
        int GetMaxBuildingParamsCount(Dictionary<int, BuildingParams> levelsInfo)
        {
            int maxValueCount = 0;
            foreach (BuildingParams item in levelsInfo.Values)
            {
                int count = 0;
                foreach (var pairs in item.BuildingBoosts)
                {
                    GetMaxParamsCount(pairs.Value, ref count);
                }
                maxValueCount = Mathf.Max(count, maxValueCount);
            }

            return maxValueCount;
        }

        int GetMaxTechParamsCount(Dictionary<int, TechnologyParams> levelsInfo)
        {
            int maxValueCount = 0;
            foreach (TechnologyParams item in levelsInfo.Values)
            {
                int count = 0;
                foreach (var pairs in item.TechBoosts)
                {
                    GetMaxParamsCount(pairs.Value, ref count);
                }
                maxValueCount = Mathf.Max(count, maxValueCount);
            }

            return maxValueCount;
        }

        /// <summary>
        /// Counting rule shared by both max-count methods: one per positive resource type for a
        /// Resources value, otherwise one. FillInBenefits advances its column by the same rule.
        /// </summary>
        private void GetMaxParamsCount(object paramValue, ref int count)
        {
            if (paramValue is Resources)
            {
                foreach (Resources.Type resourceType in System.Enum.GetValues(typeof(Resources.Type)))
                {
                    if (((Resources)paramValue).GetValue(resourceType) > 0)
                    {
                        count++;
                    }
                }
            }
            else
            {
                count++;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears the back-button handlers and the stored entity; Initialize must be called again
        /// before the button is used.
        /// </summary>
        public void Release()
        {
            BackBtn.onClick.Clear();
            _currentEntity = null;
        }

        /// <summary>
        /// Hides first, then lets the parent screen react to the closed subwindow.
        /// </summary>
        private void OnBackBtnPressed()
        {
            Hide();
            _superView.OnSubwindowHidden();
        }

        /// <summary>
        /// Fills the BoostsInfo grid with one two-cell row per buff and returns whether any row was
        /// added. Only BlackMarketSelling collects buffs, of three boost types. Every other
        /// specialization passes an empty list, so previous rows are always replaced.
        /// </summary>
        private bool SetupBoosts(BuildingParams.SpecializationType specialization)
        {

            var boostExists = false;
            var boosts = new List<string[]>();
            BuffsModule buffs = GameClient.Instance.User.Buffs;
            if (specialization == BuildingParams.SpecializationType.BlackMarketSelling)
            {
                IEnumerable<Buff> allBuffs = buffs.GetBuffsOfType(BoostTypes.SellDiscountPercent)
                    .Concat(buffs.GetBuffsOfType(BoostTypes.EnergyWellTakeBoost))
                    .Concat(buffs.GetBuffsOfType(BoostTypes.MineTakeBoost));
                foreach (Buff buff in allBuffs)
                {
                    // The quantity is shown as a percentage: 0.25 becomes "+25%".
                    var row = new[] {
                        NItemsLocalizationHelper.GetBoostTypeName(buff.Params.BuffType),
                        "+" + buff.Params.Quantity * 100f + "%"
                    };
                    boosts.Add(row);
                    boostExists = true;
                }
            }

            BoostsInfo.Setup(boosts,
                             "QUATELORScreens/BuildingScreen/Items/BuildingBoostsRow",
                             "QUATELORScreens/BuildingScreen/Items/BuildingBoostsCell",
                             string.Empty,
                             true,
                             new[] { false, false });
            
            return boostExists;
        }

        /// <summary>
        /// Writes level i's cells starting at column. A Resources boost fills one cell per positive
        /// resource type; any other boost fills exactly one cell. Each cell is formatted by the
        /// value type that EntitiesUIHelper reports.
        /// </summary>
        private void FillInBenefits(Dictionary<BoostTypes, object> benefits, bool[] levelSelected,
                                    List<string[]> levelsInfoList, int i, ref int column, ref bool addedResourceIcon, bool boostsExist = false)
        {
            foreach (var valuePair in benefits)
            {
                // The cell starts empty so the "0" fallback further down can tell that nothing was
                // written.
                levelsInfoList[i][column] = string.Empty;
                if (valuePair.Value is Resources)
                {
                    foreach (Resources.Type resourceType in System.Enum.GetValues(typeof(Resources.Type)))
                    {
                        var resources = (Resources)valuePair.Value;
                        // Non-positive resource types are skipped without using a column, matching
                        // how GetMaxParamsCount counts this level.
                        if (resources.GetValue(resourceType) <= 0)
                        {
                            continue;
                        }

                        double value = resources.GetValue(resourceType);
                        if (value > 0)
                        {
                            if (!addedResourceIcon)
                            {
                                addedResourceIcon = true;
                            }
                            levelsInfoList[i][column] = CommonUIHelpers.DivideWithCommas(value);
                        }

                        if (levelsInfoList[i][column] == string.Empty)
                        {
                            levelsInfoList[i][column] = "0";
                        }

                        column++;
                    }
                }
                else
                {
                    object buildingEntityValue = valuePair.Value;
                    object funcBoostValue = null;

                    // The helper may rewrite buildingEntityValue through ref before returning how
                    // it should be formatted; the row index i is passed as the level.
                    var valueType = EntitiesUIHelper.GetFunctionBoostForUI(ref buildingEntityValue, 
                                                                           ref funcBoostValue, 
                                                                           valuePair.Key, i);
                    var addTextValue = true;
                    switch (valueType)
                    {
                        case CommonUIHelpers.ValueType.Percent:
                            levelsInfoList[i][column] = string.Format("{0}%", buildingEntityValue);
                            break;
                        case CommonUIHelpers.ValueType.Time:
                            levelsInfoList[i][column] = TimeFormatHelper.ApplyFormatTime(buildingEntityValue, NFormatHelperEnums.ValueFormatTime.UpToMinutes);
                            break;
                        case CommonUIHelpers.ValueType.Text:
                            levelsInfoList[i][column] = (string)buildingEntityValue;
                            break;
                        // The cell repeats the column title instead of a value, and the "0"
                        // fallback is turned off for it.
                        case CommonUIHelpers.ValueType.NotDetermined:
                            levelsInfoList[i][column] = levelsInfoList[0][column];
                            addTextValue = false;
                            break;
                        case CommonUIHelpers.ValueType.VolumeUnit:
                            levelsInfoList[i][column] = ValueFormatHelper.ApplyFormatDouble(System.Convert.ToDouble(buildingEntityValue), NFormatHelperEnums.ValueFormatDouble.VolumeUnit);
                            break;
                        default:
                            if (valuePair.Key == BoostTypes.LootGeneratorProduction)
                            {
                                // Every row gets the same text here, the info of the entity looked
                                // up in Setup, with its periods removed.
                                levelsInfoList[i][column] = CommonUIHelpers.GetEntityInfo(_currentEntity).Replace(".", string.Empty);
                            }
                            else if (valuePair.Key == BoostTypes.DroneCostReduce)
                            {
                                addTextValue = false;
                                // The stored fraction is turned into a whole percent: 0.2 becomes
                                // 20. A zero result leaves the cell blank, and the fallback is
                                // off, so no "0" appears.
                                var value = Mathf.RoundToInt(System.Convert.ToSingle(buildingEntityValue) * 100f);
                                var result = ValueFormatHelper.ApplyFormatLong(value, NFormatHelperEnums.ValueFormatLong.Percent);
                                levelsInfoList[i][column] = value != 0 ? result : string.Empty;
                            }
                            else
                            {
                                levelsInfoList[i][column] = CommonUIHelpers.DivideWithCommas(System.Convert.ToDouble(buildingEntityValue));
                            }
                            break;
                    }

                    // Formats that produced an empty string show "0" instead.
                    if (addTextValue && levelsInfoList[i][column] == string.Empty)
                    {
                        levelsInfoList[i][column] = "0";
                    }

                    column++;
                }
            }
        }
    }
}
