/*
 * Drives the login scene. On Init it checks a release status endpoint and stops if that check
 * leaves status 2. Otherwise it resolves the target server from settings, records its address and
 * switches to the game scene. CheckServerStatus is a coroutine that writes its outcome to the
 * static serverStatus field and runs an optional callback when the server may be used.
 * ServerSelected keeps its coroutine so that Uninit can stop it, and ConnectToServer records the
 * chosen address before switching scenes.
 */
using System;
using System.Collections;
using System.Linq;
using Core;
using Core.Network.ConnectionSettings;
using Core.SceneLoader;
using GameSettings;
using UI.NScreens.NLoginScreen;
using static UI.NScreens.NLoginScreen.LoginScreen;
using QUATELOR.Deprecated.Dialogs;
using UnityEngine;

namespace Login
{
    public class LoginSceneManager : BaseSceneManager
    {
        /// <summary>
        /// Handle of the coroutine started by ServerSelected; it stays null until then, and Uninit
        /// stops it only when it is set.
        /// </summary>
        private Coroutine wwwCoroutine;

        public LoginSceneManager()
        {
           
        }

        public override IEnumerator Init()
        {
            IsInited = true;
            GameDestroyer.isCanDestroy = false;
            Core.ErrorHandling.ErrorReporter.Reset();
            
            ApplicationSettings.ServerDescription server = null;
            
            
            // Called with the default empty host, so the HTTP status check always runs here and no
            // callback is given; Init reads the outcome from serverStatus afterwards.
            yield return StartCoroutine(CheckServerStatus());
            if (serverStatus == 2)
            {
                yield break;
            }
            Debug.LogWarning(MainApplication.TargetServer);
            // "Prod" selects ReleaseServer. Any other TargetServer is looked up by Name among
            // PreReleaseServers, and with no match server stays null and the exception below is
            // thrown.
            if (MainApplication.TargetServer == "Prod")
            {
                server = MainApplication.Instance.ApplicationSettings.ReleaseServer;
            }
            else
            {
                server = MainApplication.Instance.ApplicationSettings.PreReleaseServers.FirstOrDefault(item => item.Name == MainApplication.TargetServer);
            }
            if (server == null)
            {
                throw new Exception("Unable to find the specified primary server.");
            }
            // Overwrites any existing entry for this server type before switching to the game
            // scene.
            MainApplication.Instance.ConnectionInfos.Infos[server.Type] =
                        new ConnectionInfo(server.Host, server.Port, server.Scheme);

            MainApplication.Instance.PreloaderManager.SwitchScene(PreloaderManager.GameSceneName, BaseSceneParameters.Empty);
            yield return null;
        }

        public override void Uninit()
        {
            IsInited = false;
            base.Uninit();
            if (wwwCoroutine != null)
            {
                StopCoroutine(wwwCoroutine);
            }
        }
        
        private void ServerSelected(UI.NScreens.NLoginScreen.LoginScreen.ServerSelectedEventArgs args)
        {
            wwwCoroutine = StartCoroutine(CheckServerStatus(args.Host, () =>
            {
                ConnectToServer(args.Host, args.Port, args.Scheme, args.Type);
            }));
        }

        /// <summary>
        /// Only the exact host "localhost" skips the request and sets status 1 at once. Any other
        /// host, including the default empty one, fetches the release status file.
        /// </summary>
        private IEnumerator CheckServerStatus(string Host = "", Action action = null)
        {
            
            if (Host == "localhost")
            {
                serverStatus = 1;
                action?.Invoke();
            }
            else 
            {
                Debug.LogWarning("LOGIN: Received host is empty!");
                serverStatus = 0;
                var url = string.Empty;

                url = MainApplication.Instance.ApplicationSettings.ReleaseStatusServer.Scheme + "://" +
                      MainApplication.Instance.ApplicationSettings.ReleaseStatusServer.Host + ":" +
                      MainApplication.Instance.ApplicationSettings.ReleaseStatusServer.Port + "/" +
                      MainApplication.Instance.ApplicationSettings.ReleaseStatusServer.File;

                var statusRequest = new WWW(url);

                // Polls once per frame end until the request finishes; there is no timeout in this
                // loop.
                while (!statusRequest.isDone)
                {
                    Debug.LogWarning("CheckServerStatus");
                    yield return new WaitForEndOfFrame();
                }

                // A request with no error sets status 2 and shows an error dialog that reloads on
                // close, and the callback does not run. A request with an error sets status 1 and
                // runs the callback.
                if (string.IsNullOrEmpty(statusRequest.error))
                {
                    var msg = QUATELOR.Localization.NLocaleSystem.GetString("error_errorcode_8888");
                    var hdr = QUATELOR.Localization.NLocaleSystem.GetString("error_errorcode_8888_title");
                    var btn = QUATELOR.Localization.NLocaleSystem.GetString("login_screen_continue");

                    serverStatus = 2;
                    MainApplication.Instance.DialogManager.Wrapper.ShowError(hdr, msg, btn,
                        QUATELORDialogWrapper.ErrorDialogBehaviour.ReloadOnClose);
                }
                else
                {
                    serverStatus = 1;
                    action?.Invoke();
                }
            }
            

            
            // Every path waits one more frame end before the coroutine finishes.
            yield return new WaitForEndOfFrame();
            Debug.LogWarning("CheckServerStatus end");
        }
        private void ConnectToServer(string host, string port, string scheme, ApplicationSettings.ServerType type)
        {
            MainApplication.Instance.ConnectionInfos.Infos[type] =
                    new ConnectionInfo(host, port, scheme);

            MainApplication.Instance.PreloaderManager.SwitchScene(PreloaderManager.GameSceneName, BaseSceneParameters.Empty);
        }

        /// <summary>
        /// Static, so the last status is shared by all instances and kept between logins; the
        /// non-localhost path resets it to 0 before requesting.
        /// </summary>
        private static int serverStatus = 0;
    }
}
