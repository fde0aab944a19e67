/*
 * Static lookup tables that turn rally logic enums into the visual-state enums of
 * VSM_RallySlotItem and choose localisation keys for each joint mission type.
 * RallySlotItemVisualController indexes the three state maps when it switches view states, and
 * RallySlotItem reads JoinButtonTextKeys on activation. Every lookup shown uses the dictionary
 * indexer, so a key without an entry throws KeyNotFoundException instead of falling back.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NStandalones;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public static class RallySettings
    {
        /// <summary>
        /// There are two slot states: a slot either has a user or is empty.
        /// </summary>
        public static readonly Dictionary<RallySlotState, VSM_RallySlotItem.VSM_RallySlotItem_SlotState>
            SlotStateMap =
                new Dictionary<RallySlotState, VSM_RallySlotItem.VSM_RallySlotItem_SlotState>
                {
                    { RallySlotState.HasUser, VSM_RallySlotItem.VSM_RallySlotItem_SlotState.HasUser },
                    { RallySlotState.Empty, VSM_RallySlotItem.VSM_RallySlotItem_SlotState.Empty }
                };
        
        /// <summary>
        /// Covers all three owners that RallySlotItemViewModel.OwnerState can return; there, the
        /// current user takes priority over ally or enemy.
        /// </summary>
        public static readonly Dictionary<RallySlotOwner, VSM_RallySlotItem.VSM_RallySlotItem_Owner>
            OwnerStateMap =
                new Dictionary<RallySlotOwner, VSM_RallySlotItem.VSM_RallySlotItem_Owner>
                {
                    { RallySlotOwner.Ally, VSM_RallySlotItem.VSM_RallySlotItem_Owner.Ally },
                    { RallySlotOwner.Enemy, VSM_RallySlotItem.VSM_RallySlotItem_Owner.Enemy },
                    { RallySlotOwner.CurrentUser, VSM_RallySlotItem.VSM_RallySlotItem_Owner.CurrentUser }
                };

        /// <summary>
        /// Empty slots report Prepare from the view model, so they still find an entry here.
        /// </summary>
        public static readonly Dictionary<RallyUserState, VSM_RallySlotItem.VSM_RallySlotItem_Fleet>
            FleetStateMap =
                new Dictionary<RallyUserState, VSM_RallySlotItem.VSM_RallySlotItem_Fleet>
                {
                    { RallyUserState.Ready, VSM_RallySlotItem.VSM_RallySlotItem_Fleet.Ready },
                    { RallyUserState.Prepare, VSM_RallySlotItem.VSM_RallySlotItem_Fleet.Prepare },
                    { RallyUserState.InFlight, VSM_RallySlotItem.VSM_RallySlotItem_Fleet.InFlight },
                    { RallyUserState.NoInfo, VSM_RallySlotItem.VSM_RallySlotItem_Fleet.NoInfo }
                };

        /// <summary>
        /// Only Rally and Reinforce have keys, giving attackers and defenders separate count
        /// captions.
        /// </summary>
        public static readonly Dictionary<JointMissionType, string> AllyCountKeys =
            new Dictionary<JointMissionType, string>
            {
                { JointMissionType.Rally, "rallyscreen_attackers_count" },
                { JointMissionType.Reinforce, "rallyscreen_defenders_count" }
            };
        
        /// <summary>
        /// Power caption for each mission type, keyed the same way as the count captions.
        /// </summary>
        public static readonly Dictionary<JointMissionType, string> AllyPowerKeys =
            new Dictionary<JointMissionType, string>
            {
                { JointMissionType.Rally, "rallyscreen_power_attack" },
                { JointMissionType.Reinforce, "rallyscreen_power_reinforce" }
            };

        /// <summary>
        /// RallySlotItem.OnActivated reads this for the join button text, and any other mission
        /// type would throw there.
        /// </summary>
        public static readonly Dictionary<JointMissionType, string> JoinButtonTextKeys =
            new Dictionary<JointMissionType, string>
            {
                { JointMissionType.Rally, "rallyscreen_join_rally" },
                { JointMissionType.Reinforce, "rallyscreen_join_reinforce" }
            };
    }
}
