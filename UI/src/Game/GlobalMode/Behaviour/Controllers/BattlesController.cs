/*
 * Keeps the list of battle visuals on the global map in step with battle entities. AddBattle
 * places a SpaceBattleControl at a position derived from the entity id and starts it at the
 * entity's progress, but only when the BattleFx functionality is available. Removal looks the
 * control up by its entity and takes it out of both the list and the map objects.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Wrappers.Battles;
using Core;
using Core.Utilities;
using Core.Versioning;
using Game.GlobalMode.Objects;
using Game.GlobalMode.Visual.Battle;
using SA.Shared.Logic.Modules.World.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class BattlesController
    {
        private readonly GlobalMapObjects _objects;

        public readonly List<SpaceBattleControl> Battles = new List<SpaceBattleControl>();

        public BattlesController(GlobalMapObjects objects)
        {
            _objects = objects;
        }

        public void AddBattle(BattleEntity entity)
        {
            MainApplication application = MainApplication.Instance;
            MainVersioning mainVersioning = application.MainVersioning;
            bool battleFxIsNotAllowed = !mainVersioning.CheckIfAvailable(MainVersioning.Functionality.BattleFx);
            if (battleFxIsNotAllowed)
                return;

            Vector2 position = EntityInfoStaticResolver.GeneratePosition(entity.Id).ToVec2();
            SpaceBattleControl battle = _objects.PlaceBattle(position);
            Battles.Add(battle);

            battle.PlayBattle(entity, 0f, entity.Progress);
        }

        public void RemoveBattle(BattleEntity battle)
        {
            // Nothing happens when no control holds this entity, as with a battle that was skipped
            // because BattleFx was unavailable.
            SpaceBattleControl control = Battles.FirstOrDefault(x => x.Entity == battle);
            if (control != null)
            {
                Battles.Remove(control);
                _objects.RemoveBattle(control);
            }
        }

        public void RemoveEntitiesWhere(System.Func<SpaceBattleControl, bool> predicate)
        {
            Battles
                .Where(predicate)
                .ToList()
                .ForEach(control => RemoveBattle(control.Entity));
        }
    }
}
