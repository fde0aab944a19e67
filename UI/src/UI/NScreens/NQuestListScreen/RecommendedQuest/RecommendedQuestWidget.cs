/*
 * Shows the visuals for one recommended quest. Activate clears any earlier visuals and maps the
 * quest's action type, plus the targeting for attack and spy, to a prefab suffix. A Show method
 * then spawns that prefab under the widget through SpawnQuestVisuals and activates it. Build and
 * produce visuals also set the first render texture's content prefab from the quest's target id.
 * The spawned instance is kept so that Deactivate, called by Activate and on disable, can destroy
 * it.
 */
using System;
using Core;
using Core.Resources.Dynamic;
using QUATELOR.Common;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using UnityEngine;

namespace UI.NScreens.NQuestListScreen.RecommendedQuest
{
    public class RecommendedQuestWidget : MonoBehaviour
    {
        #region private variables

        /// <summary>
        /// Holds only the most recently spawned instance, which is the one Deactivate destroys.
        /// </summary>
        private GameObject _content;
        /// <summary>
        /// True only after Activate matched a quest type. It guards Deactivate so teardown runs
        /// once per activation.
        /// </summary>
        private bool _isActive;
        
        #endregion private variables
        
        #region private interface

        public void Activate(UserQuest quest)
        {
            // Tears down the previous visuals before spawning new ones, so this widget does not
            // stack instances.
            if (_isActive)
            {
                this.Deactivate();
            }
            switch (quest.Type)
            {
                case QuestActionType.Build:
                    // The casts expect Type to agree with the quest's class. A mismatch yields
                    // null, and reading TargetId then throws.
                    var building = quest as BuildingUserQuest;
                    ShowBuild(building.TargetId);
                    break;
                case QuestActionType.Research:
                    ShowResearch();
                    break;
                case QuestActionType.Produce:
                    var produce = quest as ProduceUserQuest;
                    ShowProduce(produce.TargetId);
                    break;
                // Starting production uses the same Produce visuals as producing.
                case QuestActionType.StartProduction:
                    var startProduction = quest as StartProductionUserQuest;
                    ShowProduce(startProduction.TargetId);
                    break;
                // Patrol shares the NPC attack visuals.
                case QuestActionType.Patrol:
                    ShowAttackNpc();
                    break;
                case QuestActionType.Attack:
                    var attack = quest as AttackUserQuest;
                    // Any targeting other than Players falls through to the NPC visuals.
                    if (attack.Targeting == QuestTargeting.Players)
                    {
                        ShowAttackPlayer();
                    }
                    else
                    {
                        ShowAttackNpc();
                    }
                    break;
                case QuestActionType.Spy:
                    var spy = quest as SpyUserQuest;
                    if (spy.Targeting == QuestTargeting.Players)
                    {
                        ShowSpyPlayer();
                    }
                    else
                    {
                        ShowSpyNpc();
                    }
                    break;
                case QuestActionType.JoinCorp:
                {
                        ShowJoinCorporation();
                    break;
                }
                // Unknown types spawn nothing and leave _isActive false, so a later Deactivate
                // does nothing.
                default: 
                    return;
            }
            _isActive = true;
        }

        public void Deactivate()
        {
            if (!this._isActive)
            {
                return;
            }
            this._isActive = false;

            if (_content != null)
            {
                // Unity destroys the object at the end of the frame, not immediately.
                Destroy(_content);
            }
        }
        
        private void ShowAttackNpc()
        {
            var questNPCInst = this.SpawnQuestVisuals("AttackNpc");
            questNPCInst.Activate();
        }
        
        private void ShowSpyNpc()
        {
            var questResearchInst = SpawnQuestVisuals("SpyNpc");
            questResearchInst.Activate();
        }

        private void ShowAttackPlayer()
        {
            var questAttackPlayerInst = this.SpawnQuestVisuals("AttackPlayer");
            questAttackPlayerInst.Activate();
        }

        private void ShowSpyPlayer()
        {
            var questSpyPlayerInst = this.SpawnQuestVisuals("SpyPlayer");
            questSpyPlayerInst.Activate();
        }
        
        private void ShowBuild(string buildingId)
        {
            var questBuildInst=  SpawnQuestVisuals("Build");
            var renderTextureDataList = questBuildInst.RenderTexturesData;
            // The content prefab name uses the lowercased id, so TargetId "Mine" gives
            // "QuestBuild_mineRtContent".
            string renderTextureContentPrefabName = $"QuestBuild_{buildingId.ToLower()}RtContent";
            var renderTextureMainContentName = "";
            // Only the first render texture entry is configured, so the Build prefab needs at
            // least one entry; the main content name is left empty.
            renderTextureDataList[0].Setup(renderTextureContentPrefabName, renderTextureMainContentName);
            questBuildInst.Activate(renderTextureDataList);
        }
        
        private void ShowProduce(string unitId)
        {
            var questProduceUnitsInst=  this.SpawnQuestVisuals("Produce");
            var renderTextureDataList = questProduceUnitsInst.RenderTexturesData;
            // Same naming as ShowBuild with a QuestProduce_ prefix, so "Fighter" becomes
            // "QuestProduce_fighterRtContent".
            string renderTextureContentPrefabName = $"QuestProduce_{unitId.ToLower()}RtContent";
            var renderTextureMainContentName = "";
            renderTextureDataList[0].Setup(renderTextureContentPrefabName, renderTextureMainContentName);
            questProduceUnitsInst.Activate(renderTextureDataList);
        }

        private void ShowResearch()
        {
            var questResearchInst = this.SpawnQuestVisuals("Research");
            questResearchInst.Activate();
        }

        private void ShowJoinCorporation()
        {
            var questJoinCorporationInst = this.SpawnQuestVisuals("JoinCorp");
            questJoinCorporationInst.Activate();
        }
        
        /// <summary>
        /// Loads "QUATELORScreens/Quests/RecommendedQuest/Quest" plus the type, parents the instance
        /// under this widget, and records it so Deactivate can destroy it.
        /// </summary>
        private NRenderTextureMaster SpawnQuestVisuals(string questVisualType)
        {
            var questVisualsPrefabName = $"QUATELORScreens/Quests/RecommendedQuest/Quest{questVisualType}";
            var questPrefab = MainResources.GetResourceDirectStatic<NRenderTextureMaster>(questVisualsPrefabName);
            var resourceInstance = GameObject.Instantiate(questPrefab, transform);

            _content = resourceInstance.gameObject;		
                
            return resourceInstance;
        }
        
        private void OnDisable()
        {
            // Disabling the widget removes its spawned visuals, and the next Activate spawns fresh
            // ones.
            this.Deactivate();
        }

        #endregion private interface
    }
}
