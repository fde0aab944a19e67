/*
 * Builds a developer cheat panel as a scrollable grid of rows cloned from one prototype row; each
 * row has a title, an optional input field and an accept button. Each tab method records the
 * current tab and calls FillGrid. FillGrid clears the grid of everything but the prototype, runs a
 * filler that clones one row per cheat, then lays out the grid and resets its scroll view. Most
 * accept handlers enqueue cheat commands on the client Commander, while others change render,
 * quality, input or map settings locally. Activation opens the prepared-states tab one frame
 * later. The popup block those states set is lifted when the screen finishes hiding.
 */
namespace UI.NScreens.NCheatsScreen
{
    using Client.Base;
    using Core;
    using Core.Utilities;
    using Core.Utilities.GameObject;
    using Game;
    using Game.Common.Input;
    using Game.Common.Modes;
    using Game.GlobalMode;
    using Game.GlobalMode.Helpers;
    using Game.GlobalMode.Objects.Environment;
    using Game.LocalMode;
    using SA.Common.Versioning;
    using SA.Resources;
    using SA.Shared.Client;
    using SA.Shared.Client.Commands;
    using SA.Shared.Logic.Commands.Cheats;
    using SA.Shared.Logic.Commands.Cheats.Common;
    using SA.Shared.Logic.Commands.Common;
    using SA.Shared.Logic.Commands.Results;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
    using SA.Shared.Logic.Transferable;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UI.Helpers;
    using UnityEngine;

    /// <summary>
    /// Screen registered as the Cheats screen type. It owns the prototype row and the tab state
    /// that ScreenUpdate reads.
    /// </summary>
    public class CheatsScreen : QUATELOR.Screens.QUATELORScreen
    {
        /// <summary>
        /// Keeps its scene text unless ActivateContents finds a usable commit value to show.
        /// </summary>
        public UILabel LabelTitle;

        /// <summary>
        /// Incremented before every warp cheat is sent, so the first FlightId from this screen
        /// instance is 1, the next 2, and so on. Nothing here resets it while the instance lives.
        /// </summary>
        private int _flightIdCounter = 0;
        /// <summary>
        /// Prototype row. Its parent transform is the grid that FillGrid clears and that every
        /// Create method clones into. It stays in the grid but is hidden during each fill.
        /// </summary>
        public CheatItemTemplate itemTemplate;
        public UIToggle[] Tabs;

        /// <summary>
        /// Tab most recently built. ScreenUpdate only acts while this is Debug.
        /// </summary>
        private CheatTab _currentTab;
        /// <summary>
        /// When set while the Debug tab is current, the next ScreenUpdate clears it and rebuilds
        /// that tab once.
        /// </summary>
        private bool _dirty;

        public int BuildingsDefaultValue = 5;
        public int TechnologiesDefaultValue = 5;
        public int UnitsDefaultValue = 10;

        public override QUATELOR.Screens.ScreenType ScreenType => QUATELOR.Screens.ScreenType.Cheats;

        /// <summary>
        /// Resolved through the scene manager on every access rather than cached, so each use sees
        /// the mode the scene currently holds.
        /// </summary>
        private GlobalMapGameMode GlobalMapGameMode => MainApplication.Instance.GetScene<GameSceneManager>().GetMode<GlobalMapGameMode>(GameModeType.GlobalMap);

        /// <summary>
        /// The public handlers below are the entry points for the tab buttons. Each one only
        /// rebuilds the grid with the matching tab's rows.
        /// </summary>
        public void ButtonUserPlanet1Handler()
        {
            this.ShowUserPlanet1Tab();
        }

        public void ButtonUserPlanet2Handler()
        {
            this.ShowUserPlanet2Tab();
        }

        public void ButtonUserGlobalHandler()
        {
            this.ShowUserGlobalTab();
        }

        public void ButtonDebugHandler()
        {
            this.ShowDebugTab();
        }

        public void ButtonShowUnity()
        {
            this.ShowUnityTab();
        }

        public void ButtonPreparedStatesHandler()
        {
            this.ShowPreparedStatesTab();
        }

        /// <summary>
        /// Read from the client singleton on each use.
        /// </summary>
        private Commander Commander => GameClient.Instance.Commander;

        /// <summary>
        /// Runs on each activation. It sets the title, then defers opening the prepared-states tab
        /// to WaitAndInvoke.
        /// </summary>
        protected override void ActivateContents(QUATELOR.Screens.AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);
            GameSettings.ApplicationSettings settings = MainApplication.Instance.ApplicationSettings;
            // Builds reporting "editor" or "na" keep the existing title. Otherwise the title
            // becomes commit, colon, branch; for example, commit abc1234 on branch main shows
            // abc1234:main.
            if (settings.CodeVersion.GitShortCommit != "editor" && settings.CodeVersion.GitShortCommit != "na")
            {
                this.LabelTitle.text = settings.CodeVersion.GitShortCommit + ":" + settings.CodeVersion.GitBranch;
            }

            this.StartCoroutine(this.WaitAndInvoke());
        }

        /// <summary>
        /// Adds a numeric row. The input is prefilled from PlayerPrefs under saveKey when the key
        /// is non-empty and stored, else with "1". On accept the text must parse as an Int32: "250"
        /// submits the input and calls back with 250, while "2.5" or an empty field does nothing,
        /// not even Submit. A null callback is allowed.
        /// </summary>
        private void CreateCheatTemplateWithInput(Component template, string title, string saveKey, Action<int> callback)
        {
            CheatItemTemplate item = CreateTemplateObj(template).GetComponent<CheatItemTemplate>();
            item.gameObject.SetActive(true);
            item.title.text = title;
            item.input.savedAs = saveKey;
            // An empty saveKey skips the PlayerPrefs lookup, so such rows always start at "1".
            if (!string.IsNullOrEmpty(item.input.savedAs) && PlayerPrefs.HasKey(item.input.savedAs))
            {
                item.input.value = PlayerPrefs.GetString(item.input.savedAs);
            }
            else
            {
                item.input.value = "1";
            }

            // The handler reads the input text at click time, not the text present when the row
            // was built.
            item.buttonAccept.onClick.Add(new EventDelegate(() =>
            {
                int result;
                if (Int32.TryParse(item.input.value, out result))
                {
                    item.input.Submit();
                    if (callback != null)
                    {
                        callback.Invoke(result);
                    }
                }
            }));
        }

        /// <summary>
        /// Text counterpart of the numeric row. Validation is switched off and the default keyboard
        /// is used so any string can be typed, with "Temp" as the fallback prefill. Accept always
        /// submits and passes the raw text on, including an empty string.
        /// </summary>
        private void CreateCheatTemplateWithInputAsString(Component template, string title, string saveKey, Action<string> callback)
        {
            CheatItemTemplate item = CreateTemplateObj(template).GetComponent<CheatItemTemplate>();
            item.gameObject.SetActive(true);
            item.title.text = title;
            item.input.savedAs = saveKey;
            item.input.validation = UIInput.Validation.None;
            item.input.keyboardType = UIInput.KeyboardType.Default;
            if (!string.IsNullOrEmpty(item.input.savedAs) && PlayerPrefs.HasKey(item.input.savedAs))
            {
                item.input.value = PlayerPrefs.GetString(item.input.savedAs);
            }
            else
            {
                item.input.value = "Temp";
            }

            item.buttonAccept.onClick.Add(new EventDelegate(() =>
            {
                item.input.Submit();
                if (callback != null)
                {
                    callback.Invoke(item.input.value);
                }
            }));
        }

        /// <summary>
        /// Appends another accept handler to an existing row; the title argument is not read. It is
        /// used when the handler must refer to the row itself, which only exists after
        /// CreateCheatTemplate returns.
        /// </summary>
        private void SetCheatTemplateCallback(CheatItemTemplate item, string title, Action callback)
        {
            item.buttonAccept.onClick.Add(new EventDelegate(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            }));
        }

        /// <summary>
        /// Adds a button-only row: the input field is hidden, and the clone is already active from
        /// CreateTemplateObj. It returns the row so callers can relabel it or add handlers later. A
        /// null callback makes the click a no-op.
        /// </summary>
        private CheatItemTemplate CreateCheatTemplate(Component template, string title, Action callback)
        {
            CheatItemTemplate item = CreateTemplateObj(template).GetComponent<CheatItemTemplate>();
            item.title.text = title;
            item.input.gameObject.SetActive(false);
            item.buttonAccept.onClick.Add(new EventDelegate(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            }));
            return item;
        }

        /// <summary>
        /// Waits one frame before building the prepared-states tab, so the grid is filled after
        /// ActivateContents and the base activation have returned.
        /// </summary>
        private IEnumerator WaitAndInvoke()
        {
            yield return 0;
            this.ButtonPreparedStatesHandler();
        }

        /// <summary>
        /// Records which builder filled the grid. Of these values, only Debug is checked, by
        /// ScreenUpdate.
        /// </summary>
        private enum CheatTab
        {
            UserPlanet1,
            UserPlanet2,
            UserGlobal,
            Debug,
            PreparedStates,
            Unity
        }

        /// <summary>
        /// Resource and premium rows each send a command with a single field set; for example,
        /// entering 500 on Metal sends a Resources value whose Metal is 500 and whose other fields
        /// keep their defaults. A Set-level row follows for each building id.
        /// </summary>
        private void ShowUserPlanet1Tab()
        {
            this._currentTab = CheatTab.UserPlanet1;
            FillGrid(this.itemTemplate.transform, () =>
            {
                this.CreateCheatTemplateWithInput(this.itemTemplate, "Metal", "Metal_cheats_value", (int valueToAdd) =>
                {
                    this.Commander.EnqueueCommand(new Cheat_AddResourcesCmd()
                    {
                        Resources = new SA.Shared.Logic.Storable.UserLogic.Resources()
                        {
                            Metal = valueToAdd
                        }
                    });
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Polymer", "Polymer_cheats_value", (int valueToAdd) =>
                {
                    this.Commander.EnqueueCommand(new Cheat_AddResourcesCmd()
                    {
                        Resources = new SA.Shared.Logic.Storable.UserLogic.Resources()
                        {
                            Polymer = valueToAdd
                        }
                    });
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "AM", "AM_cheats_value", (int valueToAdd) =>
                {
                    this.Commander.EnqueueCommand(new Cheat_AddResourcesCmd()
                    {
                        Resources = new SA.Shared.Logic.Storable.UserLogic.Resources()
                        {
                            AM = valueToAdd
                        }
                    });
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Premium", "Premium_cheats_value", (int valueToAdd) =>
                {
                    this.Commander.EnqueueCommand(new Cheat_AddPremiumCmd()
                    {
                        Value = valueToAdd
                    });
                });

                // The id is copied so each callback, and its PlayerPrefs key (cheats_set_ plus the
                // id), belongs to its own building.
                foreach (string id in GameParams.Instance.Buildings.Keys)
                {
                    string cachedName = id;
                    Action<int> setCallback = (int valueToSet) =>
                    {
                        this.Commander.EnqueueCommand(new Cheat_SetEntityCmd(cachedName, valueToSet));
                    };

                    this.CreateCheatTemplateWithInput(this.itemTemplate, "Set " + cachedName + " to level", "cheats_set_" + cachedName, setCallback);
                }
            });
        }

        /// <summary>
        /// Lists scene objects whose lower-cased name contains "league", after a button that
        /// unloads asset bundles.
        /// </summary>
        private void ShowUnityTab()
        {
            this._currentTab = CheatTab.Unity;

            // The snapshot is taken before FillGrid destroys the previous rows. Those destroyed
            // rows then compare equal to null under Unity's overloaded equality and are skipped by
            // the check below.
            GameObject[] gameObjects = GameObject.FindObjectsOfType<GameObject>();

            FillGrid(this.itemTemplate.transform, () =>
            {
                this.CreateCheatTemplate(this.itemTemplate, "DEstroy Bundles", () =>
                {
                    // Unloads unused resources first, then every asset bundle together with the
                    // objects loaded from it, and finally forces a managed garbage collection.
                    ResourceStorage.Instance.UnloadUnused();
                    AssetBundle.UnloadAllAssetBundles(true);
                    GC.Collect();
                });

                foreach (GameObject obj in gameObjects)
                {
                    if (obj != null && obj.transform!=null && obj.gameObject.name.ToLower().Contains("league"))
                    {
                        Action<int> callback = (int valueToSet) =>
                        {
                        };
                        // The row title lists each non-null MonoBehaviour on the object, each
                        // followed by " | ".
                        Component[] allComponentmNow = obj.GetComponents(typeof(MonoBehaviour));
                        string deriversName = string.Empty;
                        foreach (Component monoBehaviour in allComponentmNow)
                        {
                            if (monoBehaviour != null) 
                                deriversName += monoBehaviour + " | ";
                        }
                        // An empty saveKey means the row always shows "1" and reads nothing from
                        // PlayerPrefs.
                        this.CreateCheatTemplateWithInput(this.itemTemplate, obj.gameObject.name + " \n" + deriversName, string.Empty, callback);
                    }
                }
            });
        }

        /// <summary>
        /// Builds a teleport-item row, then three groups of rows with one row per unit id in each:
        /// add to the inventory, add to the repair shop, and add to warp.
        /// </summary>
        private void ShowUserPlanet2Tab()
        {
            this._currentTab = CheatTab.UserPlanet2;
            FillGrid(this.itemTemplate.transform, () =>
            {
                Action<int> teleportCallback = (int valueToAdd) =>
                {
                    this.Commander.EnqueueCommand(new SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem() { Count = valueToAdd });
                };

                // Both the title and the key are built from the UniqueItem.Teleport value
                // converted to text.
                this.CreateCheatTemplateWithInput(this.itemTemplate, "Add " + ItemParams.UniqueItem.Teleport, "cheats_add_" + ItemParams.UniqueItem.Teleport, teleportCallback);

                foreach (string id in GameParams.Instance.Units.Select(unit => unit.Id))
                {
                    string cachedName = id;
                    Action<int> setCallback = (int valueToAdd) =>
                    {
                        // Sends the unit id with the parsed amount as a single add-unit command.
                        this.Commander.EnqueueCommand(new Cheat_AddUnitCmd(cachedName, valueToAdd));
                    };

                    this.CreateCheatTemplateWithInput(this.itemTemplate, "Add " + cachedName, "cheats_add_" + cachedName, setCallback);
                }

                foreach (string id in GameParams.Instance.Units.Select(unit => unit.Id))
                {
                    string cachedName = id;
                    Action<int> setCallback = (int valueToAdd) =>
                    {
                        // Same amount and id as the plain add row, but sent as a maintenance
                        // command.
                        this.Commander.EnqueueCommand(new Cheat_AddUnitsToMaintenanceCmd(cachedName, valueToAdd));
                    };

                    // Uses the same cheats_add_ key as the plain add row for the unit, so both
                    // rows prefill from the same stored value.
                    this.CreateCheatTemplateWithInput(this.itemTemplate, "Add " + cachedName + " to Repair Shop", "cheats_add_" + cachedName, setCallback);
                }

                foreach (string id in GameParams.Instance.Units.Select(unit => unit.Id))
                {
                    string cachedName = id;
                    Action<int> setCallback = (int valueToAdd) =>
                    {
                        // Sends a one-entry unit list. The counter is bumped first on each send,
                        // so two warp sends carry FlightId 1 and then 2.
                        List<UnitInfo> units = new List<UnitInfo>();
                        units.Add(new UnitInfo() { Count = valueToAdd, Id = cachedName });

                        this._flightIdCounter++;
                        this.Commander.EnqueueCommand(new Cheat_AddUnitsToWarpCmd(units)
                        {
                            FlightId = this._flightIdCounter,
                        });
                    };

                    this.CreateCheatTemplateWithInput(this.itemTemplate, "Add " + cachedName + " to Warp", "cheats_add_" + cachedName, setCallback);
                }
            });
        }

        /// <summary>
        /// Adds a Set-level row for each technology key, using the same set-entity command and key
        /// pattern as the building rows.
        /// </summary>
        private void ShowUserGlobalTab()
        {
            this._currentTab = CheatTab.UserGlobal;
            FillGrid(this.itemTemplate.transform, () =>
            {
                foreach (string id in GameParams.Instance.Technologies.Keys)
                {
                    string cachedName = id;
                    Action<int> setCallback = (int valueToSet) =>
                    {
                        this.Commander.EnqueueCommand(new Cheat_SetEntityCmd(cachedName, valueToSet));
                    };

                    this.CreateCheatTemplateWithInput(this.itemTemplate, "Set " + cachedName + " to level", "cheats_set_" + cachedName, setCallback);
                }
            });
        }

        /// <summary>
        /// Debug tab. Several row labels are chosen once, at build time, from the state current at
        /// that moment.
        /// </summary>
        private void ShowDebugTab()
        {
            this._currentTab = CheatTab.Debug;
            FillGrid(this.itemTemplate.transform, () =>
            {
                this.CreateCheatTemplateWithInputAsString(this.itemTemplate, "User Name", "UserName_cheats_value", (string resultValue) =>
                {
                    // The local user name is changed only after the server reports Success, and
                    // every result is logged.
                    GameClient.Instance.Commander.RequestUserNameChange(resultValue.ToString(), result =>
                    {
                        uLogger.Log("Name change result: " + result, uLogLevel.INFO);
                        if (result == NicknameChangeResult.Success)
                        {
                            GameClient.Instance.User.SetName(resultValue.ToString(), false);
                        }
                    });
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Speed up units", "Increase speed by", (int increaseBy) =>
                {
                    Commander c = GameClient.Instance.Commander;
                    // Failures of this command are ignored by the given fail behaviour.
                    c.EnqueueCommand(new Cheat_IncreaseFleetSpeed() { IncreaseBy = increaseBy }, CommandFailBehaviour.IgnoreAny);
                    QUATELOR.QUATELORSystem.Instance.RewardWidget.Blocked = false;
                });

                this.CreateCheatTemplate(this.itemTemplate, "Collect all rewards", () =>
                {
                    // The reward widget is blocked before the command is queued and unblocked in
                    // the command's result callback.
                    QUATELOR.QUATELORSystem.Instance.RewardWidget.Blocked = true;

                    Commander c = GameClient.Instance.Commander;
                    c.EnqueueCommand(new Cheat_CollectAllRewards(), CommandFailBehaviour.IgnoreAny,
                                     result =>
                                     {
                                         QUATELOR.QUATELORSystem.Instance.RewardWidget.Blocked = false;
                                     });
                });

                this.CreateCheatTemplate(this.itemTemplate, "Deactivate my shield", () =>
                {
                    // Each shield action is followed by ReloadGalaxy, which reconnects and
                    // requests the map data for the visible area again.
                    GameClient.Instance.Commander.RequestSystemAction(SystemActionType.Shield_Deactivate_One);
                    this.ReloadGalaxy();
                });

                this.CreateCheatTemplate(this.itemTemplate, "Deactivate everyone's shields", () =>
                {
                    GameClient.Instance.Commander.RequestSystemAction(SystemActionType.Shield_Deactivate_All);
                    this.ReloadGalaxy();
                });

                this.CreateCheatTemplate(this.itemTemplate, "Instant return all flights", () =>
                {
                    Commander commander = GameClient.Instance.Commander;
                    // Unlike the neighbouring rows, this command uses the MOVE_TO_PREVIOUS fail
                    // behaviour.
                    commander.EnqueueCommand(new Cheat_InstantReturnFleets(), CommandFailBehaviour.MOVE_TO_PREVIOUS);
                });

                this.CreateCheatTemplate(this.itemTemplate, "Make me admin", () =>
                {
                    Commander commander = GameClient.Instance.Commander;
                    commander.EnqueueCommand(new Cheat_SwitchAdminStatus(true), CommandFailBehaviour.IgnoreAny);
                });

                this.CreateCheatTemplate(this.itemTemplate, "Reset my admin status", () =>
                {
                    Commander commander = GameClient.Instance.Commander;
                    commander.EnqueueCommand(new Cheat_SwitchAdminStatus(false), CommandFailBehaviour.IgnoreAny);
                });

                // Reloads through the preloader manager. The Reset and Remove prepared states do
                // the same after their system actions.
                this.CreateCheatTemplate(this.itemTemplate, "Reload", () =>
                {
                    MainApplication.Instance.PreloaderManager.Reload();
                });

                // The two widget toggles are only added when both the Debug object and its
                // Provider exist, because their labels read Provider at build time.
                if (MainApplication.Instance.Debug != null && MainApplication.Instance.Debug.Provider != null)
                {
                    // The label reflects the widget state at build time. A click flips the flag
                    // but does not relabel this row.
                    this.CreateCheatTemplate(this.itemTemplate, (MainApplication.Instance.Debug.Provider.DebugWindow
                                                                     ? "Disable"
                                                                     : "Enable") + " Debug Widget", () =>
                                                                     {
                                                                         bool wasShown = MainApplication.Instance.Debug.Provider.DebugWindow;
                                                                         MainApplication.Instance.Debug.Provider.DebugWindow = !wasShown;
                                                                     });

                    this.CreateCheatTemplate(this.itemTemplate, (MainApplication.Instance.Debug.Provider.DebugWindowShowHeap
                                                                     ? "Disable"
                                                                     : "Enable") + " Debug Heap Widget", () =>
                                                                     {
                                                                         bool wasShown = MainApplication.Instance.Debug.Provider.DebugWindowShowHeap;
                                                                         // The assignment inside the call both flips the flag
                                                                         // and yields its new value, which is stored as 1 or
                                                                         // 0; going from hidden to shown stores 1.
                                                                         PlayerPrefs.SetInt("DebugWindowShowHeap", (MainApplication.Instance.Debug.Provider.DebugWindowShowHeap = !wasShown)
                                                                                                                 ? 1
                                                                                                                 : 0);
                                                                     });
                }

                this.CreateCheatTemplate(this.itemTemplate, "Help Shift: FAQs", () =>
                {
                    MainApplication.Instance.MainHelpShift.ShowFaq();
                });

                this.CreateCheatTemplate(this.itemTemplate, "Set Pixel Light Count = 0", () =>
                {
                    // Zero is reached by releasing this screen's pixel-light requirement rather
                    // than by registering 0. The rows for 1 and 2 register this screen as the
                    // owner of the requirement.
                    GameClient.Instance.ClientQualityWrapper.ReleaseRequirementPixelLightCount(this);
                });

                this.CreateCheatTemplate(this.itemTemplate, "Set Pixel Light Count = 1", () =>
                {
                    GameClient.Instance.ClientQualityWrapper.RegisterRequirementPixelLightCount(this, 1);
                });

                this.CreateCheatTemplate(this.itemTemplate, "Set Pixel Light Count = 2", () =>
                {
                    GameClient.Instance.ClientQualityWrapper.RegisterRequirementPixelLightCount(this, 2);
                });

                this.CreateCheatTemplate(this.itemTemplate, "Help Shift: Dynamic Form", () =>
                {
                    MainApplication.Instance.MainHelpShift.ShowDynamic();
                });

                this.CreateCheatTemplate(this.itemTemplate, "Help Shift: Show Conversation", () =>
                {
                    MainApplication.Instance.MainHelpShift.ShowConversation();
                });

                this.CreateCheatTemplate(this.itemTemplate, "Facebook: Login", () =>
                {
                    // When no network is registered for AuthenticationType.FB, a new instance is
                    // created and initialised, and authentication runs only if Init reports
                    // success. An existing network authenticates directly. Both paths ignore the
                    // auth result.
                    var facebook = MainApplication.Instance.MainSocialNetworks.GetNetwork(AuthenticationType.FB);

                    if (facebook == null)
                    {
                        facebook = new Core.SocialNetworks.MainFacebook();
                        facebook.Init(true, result =>
                        {
                            if ( result ) {
                                facebook.ManualAuthenticate(auth => { });
                            }
                        });
                    }
                    else
                    {
                        facebook.ManualAuthenticate(auth => { });
                    }
                });

                this.CreateCheatTemplate(this.itemTemplate, "Facebook: Logout", () =>
                {
                    // Logout does nothing when no such network is registered.
                    var facebook = MainApplication.Instance.MainSocialNetworks.GetNetwork(AuthenticationType.FB);

                    if (facebook != null)
                    {
                        facebook.Logout();
                    }
                });

                // One row per quality level; the level active at build time gets the [Current]
                // suffix.
                int currentQuality = QualitySettings.GetQualityLevel();
                for (int i = 0; i < QualitySettings.names.Length; i ++)
                {
                    // i is copied because a for-loop variable is shared by every closure in the
                    // loop; without the copy, each button would use i's final value, which equals
                    // the number of levels.
                    int qualityLevel = i;
                    this.CreateCheatTemplate(this.itemTemplate, "Set Quality to " + QualitySettings.names[qualityLevel] + (currentQuality == qualityLevel ? " [Current]" : string.Empty), () =>
                    {
                        QualitySettings.SetQualityLevel(qualityLevel);
                    });
                }

                // The label uses the flag at build time, but the handler rereads it on each click.
                bool fleetLinesDisabled = this.GlobalMapGameMode.FleetLineController.DisableFleetLines;
                this.CreateCheatTemplate(this.itemTemplate, "Global Map: " + (fleetLinesDisabled
                                                                     ? "Enable"
                                                                     : "Disable") + " Fleet Lines", () =>
                                                                         {
                                                                             bool linesDisabled = this.GlobalMapGameMode.FleetLineController.DisableFleetLines;
                                                                             if (!linesDisabled)
                                                                             {
                                                                                 // Existing lines are cleared before drawing is
                                                                                 // disabled, so none stay on screen.
                                                                                 this.GlobalMapGameMode.FleetLineController.ClearAllLines();
                                                                             }

                                                                             this.GlobalMapGameMode.FleetLineController.DisableFleetLines = !linesDisabled;
                                                                         });

                // Forced fog goes through MainFog on the local map camera. The settings rows only
                // change RenderSettings.
                this.CreateCheatTemplate(this.itemTemplate, "Activate fog (force)", () =>
                {
                    LocalMapGameMode localMapMode = MainApplication.Instance.GetGameMode<LocalMapGameMode>();
                    MainFog.Activate(localMapMode.LocalMapCameraViewport.TargetCameraComponent, true);
                });

                this.CreateCheatTemplate(this.itemTemplate, "Activate fog (settings)", () =>
                {
                    RenderSettings.fog = true;
                });

                // The fog values below are whole numbers, because these rows parse their input as
                // Int32.
                this.CreateCheatTemplateWithInput(this.itemTemplate, "Fog Start", "fogStartDistance", (int result) =>
                {
                    RenderSettings.fogStartDistance = result;
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Fog End", "fogEndDistance", (int result) =>
                {
                    RenderSettings.fogEndDistance = result;
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Fog Density", "fogDensity", (int result) =>
                {
                    RenderSettings.fogDensity = result;
                });

                // 0, 1 and 2 select Linear, Exponential and ExponentialSquared; any other number
                // leaves the mode unchanged.
                this.CreateCheatTemplateWithInput(this.itemTemplate, "Fog Mode", "fogMode", (int result) =>
                {
                    if (result == 0)
                    {
                        RenderSettings.fogMode = FogMode.Linear;
                    }
                    else if (result == 1)
                    {
                        RenderSettings.fogMode = FogMode.Exponential;
                    }
                    else if (result == 2)
                    {
                        RenderSettings.fogMode = FogMode.ExponentialSquared;
                    }
                });

                this.CreateCheatTemplate(this.itemTemplate, "Deactivate fog (settings)", () =>
                {
                    RenderSettings.fog = false;
                });


                this.CreateCheatTemplate(this.itemTemplate, "Deactivate fog (force)", () =>
                {
                    LocalMapGameMode localMapMode = MainApplication.Instance.GetGameMode<LocalMapGameMode>();
                    MainFog.Deactivate(localMapMode.LocalMapCameraViewport.TargetCameraComponent, true);
                });

                // These three rows write the input straight into static or singleton tuning
                // values. Nothing on this screen restores them.
                this.CreateCheatTemplateWithInput(this.itemTemplate, "Base: AndroidTestDragCoefficient", "AndroidTestDragCoefficient_cheats_value", (int resultValue) =>
                {
                    InputHelper.AndroidTestDragCoefficient = resultValue;
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Galaxy: MaxDragInertialVelocity", "MaxDragInertialVelocity_cheats_value", (int resultValue) =>
                {
                    ClientGameParams.Instance.MaxDragInertialVelocity = resultValue;
                });

                this.CreateCheatTemplateWithInput(this.itemTemplate, "Galaxy: MaxPinchInertialVelocity", "MaxPinchInertialVelocity_cheats_value", (int resultValue) =>
                {
                    ClientGameParams.Instance.MaxPinchInertialVelocity = resultValue;
                });

                // Obtained once per build and captured by the container toggles below.
                GlobalMapGameMode globalMapMode = MainApplication.Instance.GetGameMode<GlobalMapGameMode>();

                // Created with a null callback and wired up afterwards, because the handler
                // relabels planetsItem itself. An active container shows Disable Planets, and
                // after a click it shows Activate Planets.
                CheatItemTemplate planetsItem = this.CreateCheatTemplate(this.itemTemplate, (globalMapMode.ModeController.Objects.PlanetsContainer.gameObject.activeSelf
                                                                 ? "Disable"
                                                                 : "Activate") + " Planets", null);
                this.SetCheatTemplateCallback(planetsItem, string.Empty, () =>
                {
                    GameObject planetsContainer = globalMapMode.ModeController.Objects.PlanetsContainer.gameObject;
                    globalMapMode.ModeController.Objects.PlanetsContainer.gameObject.SetActive(!planetsContainer.activeSelf);
                    planetsItem.title.text = (globalMapMode.ModeController.Objects.PlanetsContainer.gameObject.activeSelf ? "Disable" : "Activate") + " Planets";
                });

                // Same build-then-wire pattern as the planets toggle, for the NPC container.
                CheatItemTemplate npcItem = this.CreateCheatTemplate(this.itemTemplate, (globalMapMode.ModeController.Objects.NpcsContainer.gameObject.activeSelf
                                                                 ? "Disable"
                                                                 : "Activate") + " NPCs", null);

                this.SetCheatTemplateCallback(npcItem, string.Empty, () =>
                {
                    GameObject npcsContainer = globalMapMode.ModeController.Objects.NpcsContainer.gameObject;
                    globalMapMode.ModeController.Objects.NpcsContainer.gameObject.SetActive(!npcsContainer.activeSelf);
                    npcItem.title.text = (globalMapMode.ModeController.Objects.NpcsContainer.gameObject.activeSelf ? "Disable" : "Activate") + " NPCs";
                });

                // Same pattern again, for the suns container.
                CheatItemTemplate solarsItem = this.CreateCheatTemplate(this.itemTemplate, (globalMapMode.ModeController.Objects.SunsContainer.gameObject.activeSelf
                                                                 ? "Disable"
                                                                 : "Activate") + " Solars", null);
                this.SetCheatTemplateCallback(solarsItem, string.Empty, () =>
                {
                    GameObject sunsContainer = globalMapMode.ModeController.Objects.SunsContainer.gameObject;
                    globalMapMode.ModeController.Objects.SunsContainer.gameObject.SetActive(!sunsContainer.activeSelf);
                    solarsItem.title.text = (globalMapMode.ModeController.Objects.SunsContainer.gameObject.activeSelf ? "Disable" : "Activate") + " Solars";
                });

                // One toggle per environment decoration. Each closure captures its own decoration
                // and its own row, and the title is rewritten after every click.
                List<GlobalMapDecoration> decorations = globalMapMode.ModeController.Environment.Decorations;
                foreach (var d in decorations)
                {
                    GlobalMapDecoration currentDecoration = d;
                    CheatItemTemplate item = this.CreateCheatTemplate(
                        this.itemTemplate,
                        (currentDecoration.Object.activeSelf ? "Disable" : "Enable") + " object " + currentDecoration.Object.name,
                        null
                        );
                    this.SetCheatTemplateCallback(item, string.Empty,  () =>
                    {
                        currentDecoration.Object.SetActive(!currentDecoration.Object.activeSelf);
                        item.title.text = (currentDecoration.Object.activeSelf ? "Disable" : "Enable") + " object " + currentDecoration.Object.name;
                    });
                }
            });
        }

        /// <summary>
        /// Forces a reconnect and takes the global map viewport's tiled rect. It passes the rect
        /// through the MapUtils expand and round helpers, then asks the requests controller to load
        /// raw data for that area.
        /// </summary>
        private void ReloadGalaxy()
        {
            GameClient.Instance.ForceReconnect(false);
            Rect localViewportRawRect = this.GlobalMapGameMode.ModeModel.GlobalMapCameraViewport.GetViewportTiledRect();
            MapUtils.ExpandRectMul(ref localViewportRawRect, 1.0f, 1.0f);
            MapUtils.RoundRect(ref localViewportRawRect);
            this.GlobalMapGameMode.ModeModel.ModeController.RequestsController.LoadRaw(localViewportRawRect);
        }

        /// <summary>
        /// _dirty is cleared before the rebuild, so the Debug tab is rebuilt once per time the flag
        /// is set, and only while Debug is the current tab.
        /// </summary>
        protected override void ScreenUpdate()
        {
            base.ScreenUpdate();
            if (this._currentTab == CheatTab.Debug)
            {
                if (this._dirty)
                {
                    this._dirty = false;
                    this.ShowDebugTab();
                }
            }
        }

        /// <summary>
        /// Rows for the prepared planet states. Reset and Remove each send a system action and then
        /// reload through the preloader.
        /// </summary>
        private void ShowPreparedStatesTab()
        {
            this._currentTab = CheatTab.PreparedStates;
            FillGrid(this.itemTemplate.transform, () =>
            {
                this.CreateCheatTemplate(this.itemTemplate, "Low State (3 Days)", this.OnPlanetLow3DaysState);
                this.CreateCheatTemplate(this.itemTemplate, "Low State (5 Days)", this.OnPlanetLow5DaysState);
                this.CreateCheatTemplate(this.itemTemplate, "Low State (7 Days)", this.OnPlanetLow7DaysState);
                this.CreateCheatTemplate(this.itemTemplate, "Low State (10 Days)", this.OnPlanetLow10DaysState);
                this.CreateCheatTemplate(this.itemTemplate, "Medium State (30 Days)", this.OnPlanetMediumState);
                this.CreateCheatTemplate(this.itemTemplate, "0.5 - 0.75 State", this.OnPlanetHigh50State);
                this.CreateCheatTemplate(this.itemTemplate, "Max State", this.OnPlanetHighMaxState);
                this.CreateCheatTemplate(this.itemTemplate, "Reset State", () =>
                {
                    Commander c = GameClient.Instance.Commander;
                    c.RequestSystemAction(SystemActionType.PlanetClear);
                    MainApplication.Instance.PreloaderManager.Reload();
                });

                this.CreateCheatTemplate(this.itemTemplate, "Remove State", () =>
                {
                    Commander c = GameClient.Instance.Commander;
                    c.RequestSystemAction(SystemActionType.PlanetRemove);
                    MainApplication.Instance.PreloaderManager.Reload();
                });
            });
        }

        /// <summary>
        /// Creates the rows. FillGrid runs it after clearing the grid.
        /// </summary>
        public delegate void GridElementCreator();

        /// <summary>
        /// Default overload: the grid is the template's parent, and removal uses DestroyImmediate,
        /// so old rows are gone before the new ones are created.
        /// </summary>
        public static void FillGrid(Transform template, GridElementCreator gridFiller)
        {
            FillGrid(template, template.parent, UnityEngine.GameObject.DestroyImmediate, gridFiller);
        }

        /// <summary>
        /// Replaces every child of grid except template with the rows created by gridFiller, then
        /// lays the grid out and scrolls back to the start. The remover is injectable, so callers
        /// can choose how old rows are disposed of.
        /// </summary>
        public static void FillGrid(Transform template, Transform grid, Action<GameObject> objRemover, GridElementCreator gridFiller)
        {
            // With no filler or no remover, nothing is cleared or built.
            if ((gridFiller == null) || (objRemover == null))
            {
                return;
            }

            // A null grid falls back to the template's parent.
            if (grid == null)
            {
                grid = template.parent;
            }


            UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(grid);
            // Children are collected first and removed afterwards. Removing inside the index loop
            // with an immediate remover would shift the child indices and skip rows.
            List<GameObject> gosToRemove = new List<GameObject>();
            for (int i = 0; i < grid.childCount; i++)
            {
                // The template itself is never removed, because every later fill clones it.
                if (grid.GetChild(i) != template)
                {
                    gosToRemove.Add(grid.GetChild(i).gameObject);
                }
            }

            foreach (GameObject go in gosToRemove)
            {
                objRemover.Invoke(go);
            }

            // The template is hidden and moved to the local origin. Clones copy its transform, so
            // each starts there until the grid lays them out.
            CommonUIHelpers.SetActive(template, false);
            template.localPosition = Vector3.zero;
            gridFiller.Invoke();

            var uiGrid = grid.GetComponent<UIGrid>();
            if (uiGrid != null)
            {
                // Smooth animation is switched off only for this Reposition so the rows snap into
                // place, and then the earlier setting is restored.
                bool animateSmoothlyValue = uiGrid.animateSmoothly;
                uiGrid.animateSmoothly = false;
                uiGrid.Reposition();
                uiGrid.animateSmoothly = animateSmoothlyValue;
            }

            // The scroll view was looked up before clearing and may be absent.
            if (scrollView != null)
            {
                scrollView.ResetPosition();
            }
        }

        /// <summary>
        /// Clones template under parent, copying world position, rotation and local scale after
        /// parenting. The clone is then activated and tagged Runtime.
        /// </summary>
        public static GameObject CreateTemplateObj(Transform template, Transform parent)
        {
            GameObject go = GameObjectUtilities.Instantiate(template.gameObject);
            go.transform.parent = parent;
            go.transform.position = template.position;
            go.transform.rotation = template.rotation;
            go.transform.localScale = template.localScale;
            CommonUIHelpers.SetActive(go, true);
            // Every generated row carries the Runtime tag.
            go.tag = "Runtime";
            return go;
        }

        /// <summary>
        /// Convenience overload that clones next to the template, under its own parent.
        /// </summary>
        public static GameObject CreateTemplateObj(Transform template)
        {
            return CheatsScreen.CreateTemplateObj(template, template.parent);
        }

        /// <summary>
        /// Same as the Transform overload, starting from any component on the template.
        /// </summary>
        public static GameObject CreateTemplateObj(Component template)
        {
            return CheatsScreen.CreateTemplateObj(template.transform, template.transform.parent);
        }

        /// <summary>
        /// Lifts the popup block that the prepared-state actions set, before the base hide handling
        /// runs.
        /// </summary>
        protected override void ScreenHideFinished()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = false;
            base.ScreenHideFinished();
        }

        /// <summary>
        /// Each prepared-state method blocks popups, then enqueues a planet-state command and a
        /// fleet command, both ignoring failures. A coefficient 0.75 + 0.5 * r, with r in [0, 1],
        /// lies in [0.75, 1.25]; r = 0.4 gives 0.95. Each coefficient draws its own r.
        /// </summary>
        private void OnPlanetLow3DaysState()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetLow3DaysCmd()
            {
                BuildingsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                TechsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                ResourcesCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                PremiumCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f))
            }, CommandFailBehaviour.IgnoreAny);

            // Fleet unit times for this state are 500, 500 and 1000; the later low states double
            // or raise them.
            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                BattleUnitsTimeS = 500,
                CivilUnitsTimeS = 500,
                DefenseUnitsTimeS = 1000
            }, CommandFailBehaviour.IgnoreAny);
        }

        /// <summary>
        /// The 5-day variant uses the same coefficient ranges, with fleet times 1000, 1000 and
        /// 2000.
        /// </summary>
        private void OnPlanetLow5DaysState()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetLow5DaysCmd()
            {
                BuildingsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                TechsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                ResourcesCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                PremiumCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f))
            }, CommandFailBehaviour.IgnoreAny);

            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                BattleUnitsTimeS = 1000,
                CivilUnitsTimeS = 1000,
                DefenseUnitsTimeS = 2000
            }, CommandFailBehaviour.IgnoreAny);
        }

        /// <summary>
        /// The 7-day variant uses fleet times 2000, 2000 and 4000.
        /// </summary>
        private void OnPlanetLow7DaysState()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetLow7DaysCmd()
            {
                BuildingsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                TechsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                ResourcesCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                PremiumCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f))
            }, CommandFailBehaviour.IgnoreAny);

            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                BattleUnitsTimeS = 2000,
                CivilUnitsTimeS = 2000,
                DefenseUnitsTimeS = 4000
            }, CommandFailBehaviour.IgnoreAny);
        }

        /// <summary>
        /// The 10-day variant uses fleet times 8000, 8000 and 10000.
        /// </summary>
        private void OnPlanetLow10DaysState()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetLow10DaysCmd()
            {
                BuildingsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                TechsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                ResourcesCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                PremiumCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f))
            }, CommandFailBehaviour.IgnoreAny);

            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                BattleUnitsTimeS = 8000,
                CivilUnitsTimeS = 8000,
                DefenseUnitsTimeS = 10000
            }, CommandFailBehaviour.IgnoreAny);
        }

        /// <summary>
        /// Premium is fixed at 1. The unit coefficient uses 0.55, so it lies in [0.75, 1.30]; r = 1
        /// gives 1.30.
        /// </summary>
        private void OnPlanetMediumState()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetMediumCmd()
            {
                BuildingsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                TechsLevelsCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                ResourcesCoefficient = 0.75 + (0.50d * UnityEngine.Random.Range(0.0f, 1.0f)),
                PremiumCoefficient = 1,
            }, CommandFailBehaviour.IgnoreAny);

            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 0.75 + (0.55d * UnityEngine.Random.Range(0.0f, 1.0f)),
                BattleUnitsTimeS = 10000,
                CivilUnitsTimeS = 10000,
                DefenseUnitsTimeS = 10000
            }, CommandFailBehaviour.IgnoreAny);
        }

        /// <summary>
        /// Planet coefficients 0.5 + 0.25 * r lie in [0.5, 0.75], so r = 0.5 gives 0.625. The unit
        /// coefficient lies in [0.75, 1.0].
        /// </summary>
        private void OnPlanetHigh50State()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetHighCmd()
            {
                BuildingsLevelsCoefficient = 0.5 + (0.25d * UnityEngine.Random.Range(0.0f, 1.0f)),
                TechsLevelsCoefficient = 0.5 + (0.25d * UnityEngine.Random.Range(0.0f, 1.0f)),
                ResourcesCoefficient = 0.5 + (0.25d * UnityEngine.Random.Range(0.0f, 1.0f)),
                PremiumCoefficient = 1,
            }, CommandFailBehaviour.IgnoreAny);

            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 0.75 + (0.25d * UnityEngine.Random.Range(0.0f, 1.0f)),
                BattleUnitsTimeS = 50000,
                CivilUnitsTimeS = 50000,
                DefenseUnitsTimeS = 20000
            }, CommandFailBehaviour.IgnoreAny);
        }

        /// <summary>
        /// Every coefficient is fixed at 1 with no random draw, and the fleet times are the largest
        /// on this screen.
        /// </summary>
        private void OnPlanetHighMaxState()
        {
            MainApplication.Instance.UIPopupSystem.Blocked = true;

            Commander c = this.Commander;
            c.EnqueueCommand(new Cheat_PlanetHighCmd()
            {
                BuildingsLevelsCoefficient = 1,
                TechsLevelsCoefficient = 1,
                ResourcesCoefficient = 1,
                PremiumCoefficient = 1,
            }, CommandFailBehaviour.IgnoreAny);

            this.Commander.EnqueueCommand(new Cheat_CreateFleet()
            {
                UnitsCoefficient = 1,

                BattleUnitsTimeS = 300000,
                CivilUnitsTimeS = 80000,
                DefenseUnitsTimeS = 40000
            }, CommandFailBehaviour.IgnoreAny);
        }
    }
}
