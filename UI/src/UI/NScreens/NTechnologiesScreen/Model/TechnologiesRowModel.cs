/*
 * Groups the three vertical slots of one tree column and lets callers step between neighbouring
 * slots.
 */
using System;
using Client.Monitors;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NTechnologiesScreen.Items;
using UnityEngine;

namespace UI.NScreens.NTechnologiesScreen.Model
{
    public class TechnologiesRowModel
    {
        /// <summary>
        /// Values rise from bottom to top, so adding 1 moves up and subtracting 1 moves down.
        /// </summary>
        public enum Cell
        {
            Top = 2,
            Mid = 1,
            Bot = 0
        }

        public TechnologiesCellModel TopCell;
        public TechnologiesCellModel MidCell;
        public TechnologiesCellModel BotCell;

        public TechnologiesCellModel GetCell(Cell cell)
        {
            if (cell == Cell.Top) return TopCell;
            if (cell == Cell.Mid) return MidCell;
            // Any value other than Top or Mid returns BotCell.
            return BotCell;
        }

        public TechnologiesCellModel GetCellAbove(Cell cell)
        {
            // Example: Top (2) gives 3, which is not a member, so the result is null; likewise,
            // nothing lies below Bot.
            int aboveIndex = (int)cell + 1;
            if (Enum.IsDefined(typeof(Cell), aboveIndex)) return GetCell((Cell) aboveIndex);
            return null;
        }
        
        public TechnologiesCellModel GetCellBelow(Cell cell)
        {
            int belowIndex = (int)cell - 1;
            if (Enum.IsDefined(typeof(Cell), belowIndex)) return GetCell((Cell) belowIndex);
            return null;
        }
    }
}
