/*
 * Map component for an NPC station. It attaches to the user galaxy's NPC-removal event in Awake
 * and detaches in OnDestroy, and it removes its own map entity when its station is destroyed while
 * the global map is the current mode. Init records the faction and solar id and hands the station
 * to the visuals component, which UpdateState and HideVisuals then drive.
 */
using Client.Extensions;
using Game.Common.Modes;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Visual.EntityVisuals;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Objects.Entities
{
    public class NPCEntity : HabitableMapEntity
    {
        [SerializeField] private NPCStationVisuals _npcStationVisuals;
        public NpcFaction Faction { get; private set; }
        public PlanetId SolarId { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // The guard lets the object wake without a running client; in that case no handler is
            // attached for the object's whole lifetime.
            if (GameClient.Instance != null && GameClient.Instance.UserGalaxy != null)
            {
                GameClient.Instance.UserGalaxy.OnNpcRemoved += RemoveHostileHandler;
            }
        }

        private void OnDestroy()
        {
            if (GameClient.Instance != null && GameClient.Instance.UserGalaxy != null)
            {
                GameClient.Instance.UserGalaxy.OnNpcRemoved -= RemoveHostileHandler;
            }
        }
        
        public void Init(ModeController controller, NpcStation npcStation)
        {
            Init(controller, npcStation.Id);
            Faction = npcStation.Faction;
            SolarId = npcStation.SolarId;
            _npcStationVisuals.Init(controller, npcStation);
        }

        private void RemoveHostileHandler(NpcStation npc)
        {
            // All four conditions must hold: the entity is initialised, the ids match, the station
            // is destroyed, and the map mode is current. The entity to remove is then fetched by
            // id through the visuals controller.
            if (GalaxyEntity != null && this.GalaxyEntity.Id == npc.Id && npc.IsDestroyed && GameSceneManager.CurrentGameModeType == GameModeType.GlobalMap)
            {
                Controller.Objects.RemoveMapEntity(Controller.Model.ModeController.VisualsController.GetMapEntity(npc.Id));
            }
        }

        public void UpdateState()
        {
            _npcStationVisuals.UpdateState();
        }

        public void HideVisuals()
        {
            _npcStationVisuals.HideVisuals();
        }
    }
}
