/*
 * Restarts the game either softly or by a full reload through an intermediate scene. _DestroyGame
 * returns early while a Facebook activity is flagged, a reload is already running, or isCanDestroy
 * is false. Outside tutorial mode it stops coroutines and forces a resync; in tutorial mode it
 * falls back to _FullReloadGame. _FullReloadGame sets the static isRunning flag and loads
 * ClearScene. There, this component's Update tears everything down once, then after about 0.1
 * seconds clears isRunning and loads StartScene.
 */
using System;
using Client.Base;
using Client.Wrappers.Tutorial;
using Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDestroyer : MonoBehaviour
{
    public static bool isCanDestroy = true;
    private static bool isRunning = false;

    private bool isStartLoad = false;

    private float time;

    public static void _DestroyGame(float time = 0.0f)
    {
        if (Core.SocialNetworks.MainFacebook.isLastFBActivity) return;
        if (isRunning) return;
        if (!isCanDestroy) return;
        // Because time is zeroed here, the 120 check always passes and only tutorial mode picks
        // between resync and full reload.
        time = 0;
        
        if (TutorialHelper.IsInTutorialMode == false && time <= 120)
        {
            MainApplication mainApplication = MainApplication.Instance;
            if (mainApplication != null)
            {
                mainApplication.CoroutineManager?.StopAllCoroutines();
            }

            GameClientController gameClientController = GameClient.Instance;
            if (gameClientController != null)
            {
                gameClientController.ForceResync(null); 
            }
        }
        else
        {
            _FullReloadGame();
        }
    }

    public static void _FullReloadGame()
    {
        if (isRunning) return;
        Debug.LogWarning("========================= ClearScene =========================");
        // Set before the scene load so repeated calls return early until Update clears it on the
        // way to StartScene.
        isRunning = true;
        if (GameClient.Instance != null)
        {
            GameClient.Instance.IsLoadGame = false;
        }
        SceneManager.LoadScene("ClearScene");
    }

    private void Update()
    {
        // isStartLoad makes the cleanup run only once for this instance.
        if (Application.loadedLevelName == "ClearScene" && !isStartLoad)
        {
            UICamera.ignoreAllEvents = false;
            
            MainApplication mainApplication = MainApplication.Instance;
            if (mainApplication != null)
            {
                mainApplication.Reset();
            }
            
            DOTween.Clear(true);
            
            GameObject[] gameObjects = FindObjectsOfType<GameObject>();

            foreach (GameObject obj in gameObjects)
            {
                // Only root objects are destroyed, which takes their children with them. This
                // object and the named persistent roots are kept.
                if (obj.transform.parent == null)
                {
                    if (obj.GetInstanceID() != gameObject.GetInstanceID() &&
                        obj.name != "DontDestroy" &&
                        obj.name != "UnityFacebookSDKPlugin" &&
                        obj.name != "PlayGames_QueueRunner" &&
                        obj.name != "Firebase Services")
                    {
                        Destroy(obj);
                    }
                }
            }

            // Collects garbage, unloads unused assets, then collects again and waits for
            // finalizers, so memory from the destroyed objects is freed before StartScene loads.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            isStartLoad = true;
        }

        // time is checked before it grows, so StartScene loads on the first frame after at least
        // 0.1 s has built up in ClearScene.
        if (time >= 0.1f)
        {
            isRunning = false;
            SceneManager.LoadScene("StartScene");
        }

        if (Application.loadedLevelName == "ClearScene")
        {
            time += Time.deltaTime;
        }
    }
}
