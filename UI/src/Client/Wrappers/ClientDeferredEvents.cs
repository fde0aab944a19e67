/*
 * Plays building level-up effects on the base screen and clears the user's pending visual events.
 * Local upgrade and completion warnings either play at once on the base screen or keep the
 * building id until the base screen next opens. Remote visual events stored on the user are
 * checked at Init and on each base screen opening, and at most one is shown per Init. A shared
 * timestamp keeps effects at least 1.5 seconds apart, and Update must run every frame for the
 * delayed removal command to go out. Static helpers count and release item-acquired events.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Game.LocalMode.Helpers;
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
using SA.Shared.Logic.Parameters.GameParameters;

namespace Client.Wrappers
{
    public class ClientDeferredEvents
    {
        /// <summary>
        /// Set by ShowDelayForBuilding together with _delayS; Update counts _delayS down and sends
        /// one removal command when it reaches zero.
        /// </summary>
        private bool _delayedRemovalCall;
        private float _delayS;

        /// <summary>
        /// Game time of the last played effect. It starts at 0, so an effect requested during the
        /// first 1.5 seconds of game time is skipped.
        /// </summary>
        private float _lastEffectS;
        /// <summary>
        /// Building id from a warning that arrived off the base screen. Only the latest is kept,
        /// and ScreenOpened empties it after replaying it.
        /// </summary>
        private string _delayedId;
        /// <summary>
        /// One-shot flag set in Init and cleared once CheckRemoteEvents hands off to
        /// ShowRemoteBuilding.
        /// </summary>
        private bool _waitingForRemote;

        public ClientDeferredEvents()
        {
        }

        public void Init()
        {
            var gameClientController = GameClient.Instance;
            // Both warnings go to the same handler, so a completed building gets the same effect
            // as an upgraded one.
            gameClientController.LogicContext.LocalMapWarnings.BuildingUpgradedEvent += OnBuildingUpgradedEvent;
            gameClientController.LogicContext.LocalMapWarnings.BuildingCompletedEvent += OnBuildingUpgradedEvent;

            // Set before the check, so stored remote events show at once if the base screen is
            // already open.
            _waitingForRemote = true;
            // check for remote events
            CheckRemoteEvents();

            QUATELORSystem.Instance.OnShow.Subscribe(ScreenOpened);
        }

        /// <summary>
        /// On the base screen the effect plays now. On the Cheats screen the event is dropped. On
        /// any other screen, or with no current screen, the id is stored for later.
        /// </summary>
        private void OnBuildingUpgradedEvent(User user, UserPlanet userPlanet, Construction construction)
        {
            var currentScreen = QUATELORSystem.Instance.CurrentScreen;
            if (currentScreen != null && currentScreen.ScreenType == ScreenType.Base)
            {
                ShowDelayForBuilding(user.PassedTutorial, construction.Params.Id);
            }
            else if (currentScreen != null && currentScreen.ScreenType == ScreenType.Cheats)
            {
            }
            else
            {
                _delayedId = construction.Params.Id;
            }
        }

        /// <summary>
        /// Only the effect depends on the cooldown; the removal timer restarts on every call.
        /// Example: calls at t=10 and t=11 play one effect, because 11-10 &lt; 1.5, and the removal
        /// goes out near t=14.
        /// </summary>
        private void ShowDelayForBuilding(bool passedTutorial, string id)
        {
            if (UnityEngine.Time.time - _lastEffectS >= 1.5f)
            {
                if (passedTutorial)
                {
                    // After the tutorial the camera focuses first, and the effect plays in the
                    // focus callback.
                    LocalMapModeHelper.FocusOn(id, () => { LocalMapModeHelper.PlayBuildingLevelUpFx(id); });
                }
                else
                {
                    LocalMapModeHelper.PlayBuildingLevelUpFx(id);
                }

                _lastEffectS = UnityEngine.Time.time;
            }

            _delayedRemovalCall = true;
            _delayS = 3f;
        }

        public void Update()
        {
            if (_delayedRemovalCall)
            {
                _delayS -= UnityEngine.Time.deltaTime;
                if (_delayS <= 0)
                {
                    // The command is queued with no callback; failures are handled by the Postpone
                    // behaviour.
                    var cmd = new RemoveBuildingsUpgradedVisualEventCmd();
                    GameClient.Instance.Commander.EnqueueCommand(cmd, CommandExecutionType.RemoteFirst,
                        CommandFailBehaviour.Postpone, null);
                    // Cleared so each timer run sends only one command.
                    _delayedRemovalCall = false;
                }
            }
        }

        /// <summary>
        /// Unsubscribes from screen shows and stops any pending removal without sending it. With no
        /// client or user it returns before unsubscribing the warning handlers.
        /// </summary>
        public void Uninit()
        {
            var quatelorSystem = QUATELORSystem.Instance;
            if (quatelorSystem != null)
            {
                quatelorSystem.OnShow.Del(ScreenOpened);
            }

            _delayedRemovalCall = false;
            var gameClientController = GameClient.Instance;
            if (gameClientController?.User == null)
            {
                return;
            }
            
            gameClientController.LogicContext.LocalMapWarnings.BuildingUpgradedEvent -= OnBuildingUpgradedEvent;
            gameClientController.LogicContext.LocalMapWarnings.BuildingCompletedEvent -= OnBuildingUpgradedEvent;
        }

        /// <summary>
        /// Remote events come first. The stored local id is replayed only when CheckRemoteEvents
        /// returns false.
        /// </summary>
        private void ScreenOpened(QUATELORScreen screen, AbstractScreenParameters parameters)
        {
            if (screen == null)
            {
                return;
            }
            if (screen.ScreenType == ScreenType.Base)
            {
                if (CheckRemoteEvents() == false)
                {
                    if (!string.IsNullOrEmpty(_delayedId))
                    {
                        var gameClientController = GameClient.Instance;
                        if (gameClientController?.User == null)
                        {
                            return;
                        }
                        ShowDelayForBuilding(gameClientController.User.PassedTutorial, _delayedId);
                        // Emptied so the stored id plays only once.
                        _delayedId = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when there is a user with at least one visual event, the base screen
        /// is current, and Init's one-shot flag is still set. It then returns true even if
        /// ShowRemoteBuilding finds no building event.
        /// </summary>
        private bool CheckRemoteEvents()
        {
            var gameClientController = GameClient.Instance;
            if (gameClientController?.User == null)
            {
                return false;
            }
            var user = gameClientController.User;
            if (user == null)
            {
                return false;
            }

            if (user.VisualEvents.Events.Count == 0)
            {
                return false;
            }

            if (QUATELORSystem.Instance.CurrentScreen != null &&
                QUATELORSystem.Instance.CurrentScreen.ScreenType == ScreenType.Base)
            {
                if (!_waitingForRemote)
                {
                    return false;
                }

                // Cleared before showing, so later base screen openings go on to the stored local
                // id.
                _waitingForRemote = false;

                ShowRemoteBuilding();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the first building-upgraded event. The removal command is queued first, and the
        /// effect plays in its callback, which ignores the result.
        /// </summary>
        private void ShowRemoteBuilding()
        {
            var user = GameClient.Instance.User;
            var buildingEvent =
                (BuildingUpgradedVisualEvent) user.VisualEvents.Events.FirstOrDefault(e =>
                    e is BuildingUpgradedVisualEvent);

            if (buildingEvent == null)
            {
                return;
            }

            if (user.PassedTutorial)
            {
                var cmd = new RemoveBuildingsUpgradedVisualEventCmd();

                GameClient.Instance.Commander.EnqueueCommand(cmd, CommandExecutionType.RemoteFirst,
                    CommandFailBehaviour.Postpone,
                    result =>
                    {
                        // The cooldown is checked when the callback runs, not when the command is
                        // queued.
                        if (UnityEngine.Time.time - _lastEffectS >= 1.5f)
                        {
                            LocalMapModeHelper.FocusOn(buildingEvent.Building, () =>
                            {
                                LocalMapModeHelper.PlayBuildingLevelUpFx(buildingEvent.Building);
                            });
                            _lastEffectS = UnityEngine.Time.time;
                        }
                    });
            }
            else
            {
                var cmd = new RemoveBuildingsUpgradedVisualEventCmd();

                // This overload takes no execution type. The pre-tutorial branch plays the effect
                // without a camera focus.
                GameClient.Instance.Commander.EnqueueCommand(cmd,
                    CommandFailBehaviour.Postpone,
                    result =>
                    {
                        if (UnityEngine.Time.time - _lastEffectS >= 1.5f)
                        {
                            LocalMapModeHelper.PlayBuildingLevelUpFx(buildingEvent.Building);
                            _lastEffectS = UnityEngine.Time.time;
                        }
                    });
            }
        }

        /// <summary>
        /// Queues one RemoveVisualEventCmd per event, from the last event to the first. The local
        /// list is not changed here.
        /// </summary>
        public void Clear()
        {
            var events = GameClient.Instance.User.VisualEvents.Events;

            for (var i = events.Count - 1; i >= 0; i--)
            {
                var cmd = new RemoveVisualEventCmd
                {
                    Id = events[i].EventId
                };

                GameClient.Instance.Commander.EnqueueCommand(cmd,
                    CommandFailBehaviour.Postpone,
                    null);
            }
        }

        /// <summary>
        /// Adds up Count over item-acquired events of the listed chest, kit, jackpot, marketing,
        /// pack and statue types, skipping ItemIds that contain "CustomShip". Example: OreChest
        /// events with counts 2 and 3 plus a Kit event with count 1 give 6.
        /// </summary>
        public static int GetInventoryItemsAcquiredCount()
        {
            var itemAcquiredEvents = GameClient.Instance.User.VisualEvents.Events.FindAll(q =>
            {
                if (!(q is ItemAcquiredVisualEvent))
                {
                    return false;
                }

                if (((ItemAcquiredVisualEvent) q).ItemId.Contains("CustomShip"))
                {
                    return false;
                }

                switch (((ItemAcquiredVisualEvent) q).ItemType)
                {
                    case ItemParams.ItemType.OreChest:
                    case ItemParams.ItemType.GasChest:
                    case ItemParams.ItemType.Kit:
                    case ItemParams.ItemType.Jackpot:
                    case ItemParams.ItemType.Marketing:
                    case ItemParams.ItemType.ImportantPack:
                    case ItemParams.ItemType.Statue:
                        break;
                    default:
                        return false;
                }

                return true;
            });
            
            var count = itemAcquiredEvents.Aggregate(0, (total, itemAcquiredEvent) => total + ((ItemAcquiredVisualEvent)itemAcquiredEvent).Count);
            return count;
        }

        /// <summary>
        /// Same sum for a single type. Any type is accepted here, but "CustomShip" ids are still
        /// skipped.
        /// </summary>
        public static int GetInventoryItemsAcquiredCount(ItemParams.ItemType itemType)
        {
            var itemAcquiredEvents = GameClient.Instance.User.VisualEvents.Events.FindAll(q =>
            {
                if (!(q is ItemAcquiredVisualEvent))
                {
                    return false;
                }

                return ((ItemAcquiredVisualEvent) q).ItemType == itemType && !((ItemAcquiredVisualEvent) q).ItemId.Contains("CustomShip");
            });
            
            var count = itemAcquiredEvents.Aggregate(0, (total, itemAcquiredEvent) => total + ((ItemAcquiredVisualEvent)itemAcquiredEvent).Count);
            return count;
        }

        public static void ReleaseItemAcquiredVisualEvents(ItemParams.ItemType itemType)
        {
            // Wraps the type in a one-element list so both overloads share one path.
            ReleaseItemAcquiredVisualEvents(new List<ItemParams.ItemType> { itemType });
        }

        /// <summary>
        /// Sends all matching ids in one RemoveVisualEventsCmd, even when there are none. Unlike
        /// the counters, "CustomShip" items are not skipped.
        /// </summary>
        public static void ReleaseItemAcquiredVisualEvents(List<ItemParams.ItemType> itemTypes)
        {
            var events = GameClient.Instance.User.VisualEvents.Events.FindAll(q =>
            {
                if (!(q is ItemAcquiredVisualEvent))
                {
                    return false;
                }

                var itemType = ((ItemAcquiredVisualEvent) q).ItemType;

                return itemTypes.Contains(itemType);
            });

            var ids = events.Select(q => q.EventId).ToArray();

            var cmd = new RemoveVisualEventsCmd {Ids = ids};

            GameClient.Instance.Commander.EnqueueCommand(cmd,
                CommandFailBehaviour.Postpone, null);
        }

        /// <summary>
        /// Matches the exact ItemId across every item type.
        /// </summary>
        public static void ReleaseItemAcquiredVisualEvents(string itemId)
        {
            var events = GameClient.Instance.User.VisualEvents.Events.FindAll(q =>
            {
                if (!(q is ItemAcquiredVisualEvent))
                {
                    return false;
                }

                return ((ItemAcquiredVisualEvent) q).ItemId == itemId;
            });

            var ids = events.Select(q => q.EventId).ToArray();

            var cmd = new RemoveVisualEventsCmd {Ids = ids};

            GameClient.Instance.Commander.EnqueueCommand(cmd,
                CommandFailBehaviour.Postpone, null);
        }
    }
}
