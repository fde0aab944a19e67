/*
 * Holds one joint mission against a target planet as an ally side with slots, a list of enemy
 * sides, and an attached report. The constructor sets it up as a rally, places the initial user in
 * the first ally slot, and adds one enemy side built from the target planet. SetReport then loads
 * ships from an espionage report into the first enemy's commander. Buying, removing and reordering
 * slots act on the ally side within its index bounds. Enemy-list and report changes are announced
 * through events that start with empty handlers.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System.Collections.Generic;
using SA.Shared.Logic.Storable.Reports;
using System;
using System.Linq;

namespace UI.NScreens
{
    public class RallyModel
    {
        //__________________________________________________________________
        public event Action<RallySide> EnemySideAdded = e => { };
        public event Action<RallySide> EnemySideRemoved = e => { };
        public event Action ReportStatusChanged = () => { };

        //__________________________________________________________________
        public RallyModel(GalaxyPlanet target, RallyUser initialUser)
        {
            Target = target;
            // Target is assigned first because SetupRally builds the enemy user from it.
            SetupRally(initialUser);
        }

        public JointMissionType MissionType { get; private set; }
        public GalaxyPlanet Target { get; private set; }
        public RallySide Ally { get; private set; }
        public List<RallySide> Enemies { get; private set; }
        public Report Report { get; private set; }

        private void SetupRally(RallyUser commander)
        {
            MissionType = JointMissionType.Rally;
            Ally = new RallySide(true, commander);
            Enemies = new List<RallySide>();

            for (var i = 0; i < Ally.BaseSlotsCount; i++)
            {
                Ally.AddSlot();
            }
            // Relies on the loop having created at least one slot.
            Ally.Slots[0].SetUser(commander);

            // Custom settings for testing
            var enemyPlayer = new RallyUser(Target);
            var enemySide = new RallySide(false, enemyPlayer);
            var slot = enemySide.AddSlot();
            slot.SetUser(enemyPlayer);

            // AddEnemy raises EnemySideAdded here during construction, before any outside handler
            // can have subscribed.
            AddEnemy(enemySide);
        }

        private void SetupReinforce(RallyUser target)
        {
            MissionType = JointMissionType.Reinforce;
            Ally = new RallySide(true, target);
            Enemies = new List<RallySide>();

            for (var i = 0; i < Ally.BaseSlotsCount; i++)
            {
                Ally.AddSlot();
            }
            Ally.Slots[0].SetUser(target);

            // Custom settings for testing
            var enemyPlayer = new RallyUser(Target);
            var enemy = new RallySide(false, enemyPlayer);
            var slot = enemy.AddSlot();
            slot.SetUser(enemyPlayer);

            AddEnemy(enemy);
        }


        public void AddEnemy(RallySide enemySide)
        {
            Enemies.Add(enemySide);
            EnemySideAdded(enemySide);
        }

        public void RemoveEnemy(RallySide enemySide)
        {
            // Nothing is raised when the side was not in the list.
            if (Enemies.Remove(enemySide))
            {
                EnemySideRemoved(enemySide);
            }
        }

        public void BuyAllySlot(Action<RallySlot> callback)
        {
            // When the side is full, the callback receives null and no slot is added. For example,
            // with a maximum of 5 and 5 slots, the callback gets null; otherwise it gets the new
            // slot.
            if (Ally.Slots.Count == Ally.MaxSlotsCount)
            {
                callback(null);
                return;
            }

            var slot = Ally.AddSlot();
            callback(slot);
        }

        public void RemoveAlly(RallyUser user)
        {
            Ally.RemoveUser(user);
        }

        public void MoveAllyUp(RallySlot slot)
        {
            if (!CanMoveAllyUp(slot)) return;
            // Moving up targets the slot at the previous index, and the guard rejects index 0 as
            // well as moves the side refuses.
            Ally.MoveSlot(slot, Ally.Slots[slot.Index - 1]);
        }

        public void MoveAllyDown(RallySlot slot)
        {
            if (!CanMoveAllyDown(slot)) return;
            Ally.MoveSlot(slot, Ally.Slots[slot.Index + 1]);
        }

        public bool CanMoveAllyUp(RallySlot slot)
        {
            if (slot.Index == 0) return false;
            return Ally.CanMoveSlot(slot, Ally.Slots[slot.Index - 1]);
        }

        public bool CanMoveAllyDown(RallySlot slot)
        {
            // The last slot cannot move down because no slot follows it.
            if (slot.Index == Ally.Slots.Count - 1) return false;
            return Ally.CanMoveSlot(slot, Ally.Slots[slot.Index + 1]);
        }

        public void SetReport(Report report)
        {
            // Any report is stored and ReportStatusChanged is raised, but only an espionage report
            // with ships changes the enemy fleet.
            Report = report;

            SetFakeEnemyFleet(report);
            ReportStatusChanged();
        }

        private void SetFakeEnemyFleet(Report report)
        {
            var espReport = report as SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport;
            if (espReport == null || espReport.Ships == null)
                return;

            // With no enemy sides, there is no commander to load the fleet into.
            if (Enemies.Count == 0)
                return;

            // Each ship entry's Id and Value become a unit's Id and Count. For example, an entry
            // with Id 3 and Value 12 becomes a unit with Id 3 and Count 12.
            var fleet = espReport.Ships.Select(s => new SA.Shared.Logic.Storable.UserLogic.UnitInfo { Id = s.Id, Count = s.Value}).ToList();

            var commander = Enemies[0].Commander;
            commander.SetFleet(fleet, 10, 156345);
            commander.SetState(RallyUserState.Ready);
        }
    }
}
