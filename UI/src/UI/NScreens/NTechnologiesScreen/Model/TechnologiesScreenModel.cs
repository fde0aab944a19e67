/*
 * Builds the whole technology tree for the screen as an array of columns and keeps its cells in
 * step with the user's research. Init parses the node list once into columns and cell models,
 * fixes connector shapes from neighbouring cells, and then updates every cell without raising the
 * change event. Research start and completion events update all cells again and raise
 * OnDataHasChangedEvent for listeners. Connector-only cells have no technology of their own, so
 * their availability is derived from the previous column's cells. Uninit stops every cell model
 * before the screen model itself.
 */
using System;
using System.Linq;
using Client.Monitors;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NTechnologiesScreen.Items;
using UnityEngine;

namespace UI.NScreens.NTechnologiesScreen.Model
{
    public class TechnologiesScreenModel : GameEventsMonitor
    {
        public event Action OnDataHasChangedEvent;
        public TechnologiesRowModel[] WrapContentData;

        /// <summary>
        /// Returns the first column that holds a real technology not yet researched, or the last
        /// column when every one is researched. Enum.GetValues yields slots sorted by value, so
        /// each column is checked Bot, Mid, Top. Example: columns 0 and 1 fully researched and
        /// column 2 holding an unlearned tech gives 2.
        /// </summary>
        public int FocusIndex
        {
            get
            {
                int maxIndex = WrapContentData.Length - 1;
                var cellsArr = Enum.GetValues(typeof(TechnologiesRowModel.Cell));
                for (int i = 0; i <= maxIndex; i++)
                {
                    foreach (TechnologiesRowModel.Cell c in cellsArr)
                    {
                        var model = WrapContentData[i].GetCell(c);
                        if (model != null && !string.IsNullOrEmpty(model.TechId) && !model.IsResearched)
                        {
                            return i;
                        }
                    }
                }

                return maxIndex;
            }
        }

        public void Init()
        {
            InitInternal();
            ParseTechTree();
            // initModels true calls Init on each technology cell this once, and callbackAfter
            // false keeps the event silent during setup.
            RefreshData(true, false);
        }

        public void Uninit()
        {
            var cellsArr = Enum.GetValues(typeof(TechnologiesRowModel.Cell));
            for (int i = 0, max = WrapContentData.Length - 1; i <= max; i++)
            {
                foreach (TechnologiesRowModel.Cell c in cellsArr)
                {
                    var model = WrapContentData[i].GetCell(c);
                    model?.Uninit();
                }
            }

            UninitInternal();
        }

        /// <summary>
        /// The defaults suit event-driven refreshes: the models are already initialised, and
        /// listeners are told afterwards.
        /// </summary>
        public void RefreshData(bool initModels = false, bool callbackAfter = true)
        {
            ParseResearchAndTechData(initModels);
            if (callbackAfter && OnDataHasChangedEvent != null) OnDataHasChangedEvent();
        }

        /// <summary>
        /// Scans columns left to right; an id that is not found logs a warning and yields column 0,
        /// bottom slot, so callers always get a position.
        /// </summary>
        public NTechnologiesScreenWrapCellItem.Position GetTechCellPosition(string techId)
        {
            var cellsArr = Enum.GetValues(typeof(TechnologiesRowModel.Cell));
            for (int i = 0, max = WrapContentData.Length - 1; i <= max; i++)
            {
                foreach (TechnologiesRowModel.Cell c in cellsArr)
                {
                    var model = WrapContentData[i].GetCell(c);
                    if (model != null && model.TechId == techId)
                    {
                        return new NTechnologiesScreenWrapCellItem.Position(i, c);
                    }
                }
            }
            uLogger.Log($"Warning! Tech {techId} was not a part of tech tree but was requested!", uLogLevel.WARNING);
            return new NTechnologiesScreenWrapCellItem.Position(0, TechnologiesRowModel.Cell.Bot);
        }

        /// <summary>
        /// Both research hooks re-read every cell after the base handling and then notify
        /// listeners.
        /// </summary>
        protected override void ResearchStarted(Research research)
        {
            base.ResearchStarted(research);
            RefreshData(false, true);
        }

        protected override void ResearchCompleted(User user, Research research)
        {
            base.ResearchCompleted(user, research);
            RefreshData(false, true);
        }

        private void ParseResearchAndTechData(bool initModels)
        {
            var cellsArr = Enum.GetValues(typeof(TechnologiesRowModel.Cell));
            for (int i = 0, max = WrapContentData.Length - 1; i <= max; i++)
            {
                TechnologiesRowModel cell = WrapContentData[i];
                // Slots are visited Bot, Mid, Top, and column i-1 is already updated when column i
                // is reached, so the IsResearched values read below are current for this pass.
                foreach (TechnologiesRowModel.Cell c in cellsArr)
                {
                    TechnologiesCellModel model = cell.GetCell(c);
                    if (model == null) continue;
                    // A cell with no technology id only draws lines; it is available when the
                    // cells feeding it in the previous column are researched.
                    if (string.IsNullOrEmpty(model.TechId))
                    {
                        TechnologiesRowModel previousCell = WrapContentData[i-1];
                        switch (model.InConnector)
                        {
                            case NTechnologiesScreenWrapCellItem.Connector.None :
                                model.IsAvailable = previousCell.GetCell(c).IsResearched;
                                break;
                            case NTechnologiesScreenWrapCellItem.Connector.InMid :
                                // Example: in the previous column, Top and Mid researched but Bot
                                // not researched gives false.
                                model.IsAvailable = previousCell.TopCell.IsResearched && previousCell.MidCell.IsResearched && previousCell.BotCell.IsResearched;
                                break;
                            case NTechnologiesScreenWrapCellItem.Connector.InTop :
                                model.IsAvailable = previousCell.GetCellAbove(c).IsResearched;
                                break;
                            case NTechnologiesScreenWrapCellItem.Connector.InBot :
                                model.IsAvailable = previousCell.GetCellBelow(c).IsResearched;
                                break;
                            case NTechnologiesScreenWrapCellItem.Connector.InMidBot :
                                // InMidBot reads the slot above and the same slot, and InMidTop
                                // reads the slot below and the same slot, matching how
                                // ReparseConnectors assigns them.
                                model.IsAvailable = previousCell.GetCellAbove(c).IsResearched && previousCell.GetCell(c).IsResearched;
                                break;
                            case NTechnologiesScreenWrapCellItem.Connector.InMidTop :
                                model.IsAvailable = previousCell.GetCellBelow(c).IsResearched && previousCell.GetCell(c).IsResearched;
                                break;
                            // Unexpected shapes log an error and keep the previous IsAvailable
                            // value.
                            default :
                                uLogger.Log("Error! Tech tree is not consistent with data inside!", uLogLevel.ERROR);
                                break;
                        }
                    }
                    else
                    {
                        if (initModels) model.Init();
                        model.Refresh();
                    }
                }
            }
        }

        private void ParseTechTree()
        {
            // The tree is built only once; a later Init reuses the existing columns.
            if (WrapContentData != null) return;
            var nodes = ClientGameParams.Instance.TechNodes;
            // Columns are 1-based: nodes in columns 1 to 5 give an array of 5 entries, and column
            // 3 maps to index 2.
            var maxColumn = nodes.Max(t => t.Column);
            
            WrapContentData = new TechnologiesRowModel[maxColumn];

            for (int i = 0, max = nodes.Length; i < max; i++)
            {
                TechNode info = nodes[i];
                int cellIndex = info.Column - 1;
                // A column entry is created for the first node seen in that column, and each node
                // then fills one slot.
                TechnologiesRowModel cellModel = WrapContentData[cellIndex];
                if (cellModel == null)
                {
                    cellModel = new TechnologiesRowModel();
                    WrapContentData[cellIndex] = cellModel;
                }

                TechnologiesCellModel subCell = null;
                switch (info.Row)
                {
                    case TechNode.NodePosition.TOP :
                        subCell = cellModel.TopCell = new TechnologiesCellModel();
                        break;
                    case TechNode.NodePosition.MIDDLE :
                        subCell = cellModel.MidCell = new TechnologiesCellModel();
                        break;
                    case TechNode.NodePosition.BOTTOM :
                        subCell = cellModel.BotCell = new TechnologiesCellModel();
                        break;
                }

                // The id "Connector" marks a line-only cell, which is stored with a null id.
                subCell.TechId = info.TechId == "Connector" ? null : info.TechId;
                if (!string.IsNullOrEmpty(subCell.TechId))
                {
                    subCell.FirstLevelParams = GameParams.Instance.GetTechnology(subCell.TechId, 1);
                    if (subCell.FirstLevelParams != null)
                    {
                        if (GameParams.Instance.Technologies.ContainsKey(subCell.TechId))
                        {
                            var dict = GameParams.Instance.Technologies[subCell.TechId];
                            // The highest key in the per-level table is the maximum level.
                            subCell.TechMaxLevel = dict.Max(q => q.Key);
                        }
                        else
                        {
                            uLogger.Log($"Error! Technology info on {subCell.TechId} was not found!", uLogLevel.ERROR);
                        }
                    }
                    else
                    {
                        uLogger.Log($"Tech params for {subCell.TechId} were not found! Swapping with '-'.", uLogLevel.WARNING);
                        // A tech without level 1 params becomes a connector-only cell, so later
                        // updates skip the lookups by its id.
                        subCell.TechId = null;
                    }
                }

                ParseConnector(info.In, ref subCell.InConnector, true);
                ParseConnector(info.Out, ref subCell.OutConnector, false);
            }

            // Connector fix-up runs after all nodes are placed because it reads neighbours'
            // connectors. Columns go left to right, so the previous column's outgoing shapes are
            // already final.
            for (int i = 0, max = WrapContentData.Length - 1; i <= max; i++)
            {
                TechnologiesRowModel cell = WrapContentData[i];
                TechnologiesRowModel prevCell = i == 0 ? null : WrapContentData[i - 1];
                bool hasPrevCell = prevCell != null;
                // Arguments are relative to the cell: the previous column's slot above, same slot
                // and slot below, then this column's slots above and below. Slots off the grid, or
                // in column 0, are passed as null.
                if (cell.TopCell != null) ReparseConnectors(ref cell.TopCell, null, hasPrevCell ? prevCell.TopCell : null, hasPrevCell ? prevCell.MidCell : null, null, cell.MidCell);
                if (cell.MidCell != null) ReparseConnectors(ref cell.MidCell, hasPrevCell ? prevCell.TopCell : null, hasPrevCell ? prevCell.MidCell : null, hasPrevCell ? prevCell.BotCell : null, cell.TopCell, cell.BotCell);
                if (cell.BotCell != null) ReparseConnectors(ref cell.BotCell, hasPrevCell ? prevCell.MidCell : null, hasPrevCell ? prevCell.BotCell : null, null, cell.MidCell, null);
            }
        }

        /// <summary>
        /// Refines generic middle connectors from what neighbouring cells send. An outgoing OutMid
        /// becomes OutSoloMid when neither the slot above sends OutBot nor the slot below sends
        /// OutTop. An incoming InMid becomes None when the previous same-slot cell sends
        /// OutSoloMid. It becomes InMidBot when only the previous slot above sends down, InMidTop
        /// when only the previous slot below sends up, and stays InMid otherwise. Example: the
        /// previous Top sends OutBot and the previous Bot sends nothing, so the middle cell becomes
        /// InMidBot.
        /// </summary>
        private void ReparseConnectors(ref TechnologiesCellModel techCell, TechnologiesCellModel previousTopTechCell, TechnologiesCellModel previousMidTechCell, TechnologiesCellModel previousBotTechCell, TechnologiesCellModel topTechCell, TechnologiesCellModel botTechCell)
        {
            if (techCell.OutConnector == NTechnologiesScreenWrapCellItem.Connector.OutMid)
            {
                if (
                    (topTechCell == null || topTechCell.OutConnector != NTechnologiesScreenWrapCellItem.Connector.OutBot)
                    && (botTechCell == null || botTechCell.OutConnector != NTechnologiesScreenWrapCellItem.Connector.OutTop)
                )
                {
                    techCell.OutConnector = NTechnologiesScreenWrapCellItem.Connector.OutSoloMid;
                }
            }

            if (techCell.InConnector == NTechnologiesScreenWrapCellItem.Connector.InMid)
            {
                // Without a cell in the same slot of the previous column, as in column 0, InMid is
                // left unchanged and an error is logged with the tech id.
                if (previousMidTechCell != null) 
                {
                    if (previousMidTechCell.OutConnector == NTechnologiesScreenWrapCellItem.Connector.OutSoloMid)
                    {
                        techCell.InConnector = NTechnologiesScreenWrapCellItem.Connector.None;
                    }
                    else if (previousTopTechCell != null && previousTopTechCell.OutConnector == NTechnologiesScreenWrapCellItem.Connector.OutBot && (previousBotTechCell == null || previousBotTechCell.OutConnector != NTechnologiesScreenWrapCellItem.Connector.OutTop))
                    {
                        techCell.InConnector = NTechnologiesScreenWrapCellItem.Connector.InMidBot;
                    }
                    else if (previousBotTechCell != null && previousBotTechCell.OutConnector == NTechnologiesScreenWrapCellItem.Connector.OutTop && (previousTopTechCell == null || previousTopTechCell.OutConnector != NTechnologiesScreenWrapCellItem.Connector.OutBot))
                    {
                        techCell.InConnector = NTechnologiesScreenWrapCellItem.Connector.InMidTop;
                    }
                }
                else Debug.LogError("ERROR! " + techCell.TechId);
            }
        }

        /// <summary>
        /// Maps a node's in or out position to the matching In or Out connector; a missing value or
        /// NONE gives None.
        /// </summary>
        private void ParseConnector(TechNode.NodePosition? nodePosition, ref NTechnologiesScreenWrapCellItem.Connector connector, bool isIn)
        {
            if (!nodePosition.HasValue || nodePosition.Value == TechNode.NodePosition.NONE) connector = NTechnologiesScreenWrapCellItem.Connector.None;
            else
            {
                switch (nodePosition.Value)
                {
                    case TechNode.NodePosition.TOP :
                        connector = isIn ? NTechnologiesScreenWrapCellItem.Connector.InTop : NTechnologiesScreenWrapCellItem.Connector.OutTop;
                        break;
                    case TechNode.NodePosition.MIDDLE :
                        connector = isIn ? NTechnologiesScreenWrapCellItem.Connector.InMid : NTechnologiesScreenWrapCellItem.Connector.OutMid;
                        break;
                    case TechNode.NodePosition.BOTTOM :
                        connector = isIn ? NTechnologiesScreenWrapCellItem.Connector.InBot : NTechnologiesScreenWrapCellItem.Connector.OutBot;
                        break;
                }
            }
        }
    }
}
