/*
 * Shows an icon for a quest, chosen from the quest's action type and, for attack and spy quests,
 * from whom it targets. Activate maps the quest to a bundle name through one of the Show methods,
 * and each of them ends in SpawnQuestVisuals. Produce and start-production quests set an atlas
 * sprite right away. Every other type asks ResourcesAwaiter for a Sprite, and AssetReceivedHandler
 * later puts that sprite's texture on the UITexture and hides the spinner. Deactivate stops a
 * pending request, and OnDestroy also releases the bundle and disposes the received resource.
 */
using SA.Common.Resources;
using SA.Resources;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using System;
using RESOURCES = SA.Resources;
using UnityEngine;

public class NQuestListItemIcon : MonoBehaviour {
    [SerializeField]
    private UIWidget _loadingSpinner;
    [SerializeField]
    private UITexture _artTexture;
    [SerializeField]
    private UISprite _artSprite;

    /// <summary>
    /// Handle for the pending asynchronous load. Deactivate and OnDestroy stop it so that a late
    /// delivery cannot replace newer art.
    /// </summary>
    private ResourcesAwaiter.IResourceWaiter _resourceWaiter;
    /// <summary>
    /// The last delivered resource, kept only so that OnDestroy can dispose it.
    /// </summary>
    private IResource<Sprite> _chachedResource;

    private GameObject _content;
    /// <summary>
    /// Set by the most recent Show call. It is used as the atlas sprite name or as the asset key,
    /// and OnDestroy uses it to release the bundle.
    /// </summary>
    private string _bundleName;
    /// <summary>
    /// Set first thing in OnDestroy so that AssetReceivedHandler ignores any callbacks that arrive
    /// after teardown.
    /// </summary>
    private bool _isDestroyed;
    private bool _isActive;

    private ResourceStorage _storage {
        get { return ResourceStorage.Instance; }
    }

    public void Activate(UserQuest quest) {
        // Tears down the previous request before starting a new one, so two waiters never race to
        // fill the same texture.
        if (_isActive) {
            Deactivate();
        }

        // Stays visible until the local branch of SpawnQuestVisuals or AssetReceivedHandler hides
        // it.
        _loadingSpinner.gameObject.SetActive(true);

        switch (quest.Type) {
            case QuestActionType.Build:
                var build = quest as BuildingUserQuest;
                ShowBuild(build);
                break;
            case QuestActionType.Research:
                ShowResearch();
                break;
            case QuestActionType.Produce:
                var produce = quest as ProduceUserQuest;
                ShowProduce(produce.TargetId);
                break;

            case QuestActionType.StartProduction:
                var startProduce = quest as StartProductionUserQuest;
                ShowProduce(startProduce.TargetId);
                break;

            case QuestActionType.AttackAutonomousCreature:
                ShowAttackNpc();
                break;

            case QuestActionType.Attack:
                var attack = quest as AttackUserQuest;
                // Only PlayerJSR targeting gets player art. Any other targeting falls back to the
                // pirate art.
                if (attack.Targeting == QuestTargeting.PlayerJSR) {
                    ShowAttackPlayer();
                }
                else {
                    ShowAttackNpc();
                }
                break;
            case QuestActionType.Spy:
                var spy = quest as SpyUserQuest;
                if (spy.Targeting == QuestTargeting.PlayerJSR) {
                    ShowSpyPlayer();
                }
                else {
                    ShowSpyNpc();
                }
                break;
            case QuestActionType.JoinCorporationAndSetEmbassy:
                ShowJoinCorporation();
                break;
            // Unlisted types return before _isActive is set, so a later Deactivate does nothing
            // and the spinner stays on.
            default:
                return;
        }

        _isActive = true;
    }

    public void Deactivate() {
        if (!_isActive) {
            return;
        }

        _isActive = false;
        if (_resourceWaiter != null) {
            _resourceWaiter.Stop();
            _resourceWaiter = null;
        }
        if (_content != null) {
            GameObject.Destroy(_content);
        }
    }

    private void ShowAttackNpc() {
        _bundleName = "actionicon_attack_pirate";
        SpawnQuestVisuals();
    }

    private void ShowSpyNpc() {
        _bundleName = "actionicon_spy_pirate";
        SpawnQuestVisuals();
    }

    private void ShowAttackPlayer() {
        _bundleName = "actionicon_attack_player";
        SpawnQuestVisuals();
    }

    private void ShowSpyPlayer() {
        _bundleName = "actionicon_spy_player";
        SpawnQuestVisuals();
    }

    private void ShowBuild(BuildingUserQuest buildQuest) {
        // Levels above 1 count as upgrades. For example, TargetId "Mine" at level 3 gives
        // "actionicon_upgrade_mine", and at level 1 it gives "buildingicon_mine".
        if (buildQuest.Level > 1) {
            _bundleName = "actionicon_upgrade_" + buildQuest.TargetId.ToLower();
        }
        else {
            _bundleName = "buildingicon_" + buildQuest.TargetId.ToLower();
        }

        SpawnQuestVisuals();
    }

    private void ShowProduce(string unitId) {
        // The unit id is not lowercased here, so "Fighter" becomes "content_ship_Fighter_M". The
        // result is used as an atlas sprite name, not as an asset key.
        _bundleName = "content_ship_" + unitId + "_M";
        SpawnQuestVisuals(true);
    }

    private void ShowResearch() {
        _bundleName = "actionicon_research_technology";
        SpawnQuestVisuals();
    }

    private void ShowJoinCorporation() {
        _bundleName = "actionicon_join_corporation";
        SpawnQuestVisuals();
    }

    /// <summary>
    /// When localy is true, the art comes synchronously from the sprite atlas. When it is false,
    /// the texture widget is shown and filled asynchronously.
    /// </summary>
    private void SpawnQuestVisuals(bool localy = false) {
        if (localy) {
            _artSprite.gameObject.SetActive(true);
            _artTexture.gameObject.SetActive(false);
            _artSprite.spriteName = _bundleName;
            _loadingSpinner.gameObject.SetActive(false);
        }
        else {
            _artSprite.gameObject.SetActive(false);
            _artTexture.gameObject.SetActive(true);
            _resourceWaiter = ResourcesAwaiter.Instance.GetResource<Sprite>(_bundleName, this.AssetReceivedHandler, this.gameObject);
        }
    }

    private void AssetReceivedHandler(IResource<Sprite> resource) {
        // A callback after destruction must not touch the widgets or keep a resource that no one
        // would dispose.
        if (_isDestroyed) {
            return;
        }

        _chachedResource = resource;

        _loadingSpinner.gameObject.SetActive(false);
        // Shows the sprite's whole underlying texture on the UITexture.
        _artTexture.mainTexture = resource.Asset.texture;

    }

    /// <summary>
    /// Raises the destroyed flag before stopping the waiter, then releases the bundle by name and
    /// disposes the cached resource. Clearing the fields afterwards means these releases cannot run
    /// twice.
    /// </summary>
    private void OnDestroy() {
        _isDestroyed = true;

        if (_resourceWaiter != null) {
            _resourceWaiter.Stop();
        }

        _resourceWaiter = null;

        if (!String.IsNullOrEmpty(_bundleName)) {
            if (_storage != null) {
                _storage.DisposeBundle(_bundleName);
            }
        }

        _bundleName = String.Empty;

        if (_chachedResource != null) {
            _chachedResource.Dispose();
        }

        _chachedResource = null;
    }
}
