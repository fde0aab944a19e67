using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SA.Shared.Logic.Modules.Battle;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.UserLogic;

namespace Core.Utilities.Other.Threading
{
    /// <summary>
    /// Runs the send-fleet battle prediction on a background thread. The combatants are built from
    /// the user and the espionage report on the main thread (UpdateData); only the shared battle
    /// calculation runs on the worker. The main thread takes the result back by polling PopResult
    /// (the prediction widget does it from a coroutine). When newer data arrives before the
    /// worker took the previous one, only the newest is calculated.
    /// </summary>
    public sealed class BattlePredictionThreadedManager
    {
        /// <summary>
        /// Set by the worker when the prediction can't go on. Data, when not null, is shown to
        /// the user in the target-lost message.
        /// </summary>
        public sealed class HaltInfo
        {
            public readonly object Data;
            public readonly Exception Error;

            public HaltInfo(object data, Exception error = null)
            {
                Data = data;
                Error = error;
            }
        }

        private readonly object _sync = new object();
        private readonly AutoResetEvent _dataReady = new AutoResetEvent(false);

        private Thread _thread;
        private volatile bool _isRunning;
        private volatile HaltInfo _halt;

        private Combatant _pendingAttacker;
        private DefendingCombatant _pendingDefender;
        private BattleResult _result;

        public bool IsRunning => _isRunning;

        public HaltInfo Halt
        {
            get { return _halt; }
            set { _halt = value; }
        }

        public void Run()
        {
            if (_isRunning) return;

            _isRunning = true;
            _thread = new Thread(Loop) { IsBackground = true, Name = "BattlePrediction" };
            _thread.Start();
        }

        public void Stop()
        {
            _isRunning = false;
            _dataReady.Set();
            _thread = null;
        }

        /// <summary>
        /// Main thread: takes a snapshot of the attacking units and the spied defender and queues
        /// them for calculation.
        /// </summary>
        public void UpdateData(EspionageReport report, PlanetId attacker, List<UnitInfo> attackerUnits)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));

            var user = GameClient.Instance.User;

            var attackerFleet = new Fleet(user.Bonuses);
            attackerFleet.AddUnits(attackerUnits.Select(u => new UnitInfo { Id = u.Id, Count = u.Count }).ToList());
            var attackerCombatant = new Combatant(user.Technologies.ToTechnologyInfo(),
                user.Buffs.GetCombatBoosts().ToList(), attackerFleet, attacker);

            var defenderUnits = new List<UnitInfo>();
            AddUnits(defenderUnits, report.Ships);
            AddUnits(defenderUnits, report.DefenceUnits);
            var defenderFleet = new Fleet(new BonusApplicator(null));
            defenderFleet.AddUnits(defenderUnits);
            var defenderTechnologies = report.Technologies == null
                ? new List<TechnologyInfo>()
                : report.Technologies.Select(t => new TechnologyInfo { Id = t.Id, Level = t.Value }).ToList();
            var defenderPlanet = report.OpponentParticipant != null ? report.OpponentParticipant.Id : default(PlanetId);
            var defenderCombatant = new DefendingCombatant(defenderTechnologies,
                report.Boosts ?? new List<EntityInfo>(), defenderFleet, defenderPlanet);

            lock (_sync)
            {
                _pendingAttacker = attackerCombatant;
                _pendingDefender = defenderCombatant;
            }
            _dataReady.Set();
        }

        /// <summary>
        /// Main thread: returns the newest finished prediction once, or null when there is none.
        /// </summary>
        public object PopResult()
        {
            lock (_sync)
            {
                var result = _result;
                _result = null;
                return result;
            }
        }

        private static void AddUnits(List<UnitInfo> units, List<EntityInfo> entities)
        {
            if (entities == null) return;

            foreach (var entity in entities)
            {
                if (entity.Value > 0)
                    units.Add(new UnitInfo { Id = entity.Id, Count = entity.Value });
            }
        }

        private void Loop()
        {
            BattleCalculator calculator = null;

            while (_isRunning)
            {
                _dataReady.WaitOne();
                if (!_isRunning) break;

                Combatant attacker;
                DefendingCombatant defender;
                lock (_sync)
                {
                    attacker = _pendingAttacker;
                    defender = _pendingDefender;
                    _pendingAttacker = null;
                    _pendingDefender = null;
                }

                if (attacker == null || defender == null) continue;

                try
                {
                    calculator = calculator ?? new BattleCalculator(GameParams.Instance);
                    var result = calculator.Battle(attacker, defender);

                    lock (_sync)
                    {
                        // A result is only handed back while the manager still runs.
                        if (_isRunning) _result = result;
                    }
                }
                catch (Exception e)
                {
                    // The manager keeps running so that the polling side sees the halt.
                    _halt = new HaltInfo(null, e);
                }
            }
        }
    }
}
