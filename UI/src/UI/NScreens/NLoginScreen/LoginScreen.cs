/*
 * Drives the login screen, where the player picks a server to connect to. While the screen exists,
 * the global notification system is hidden; it is shown again when the screen is disabled. On
 * Awake, a decorative crafts prefab may be placed under CraftsPivot if the device has enough
 * memory and battery saving is off. Each server button built by CreateButton captures its server
 * description. When clicked, the button calls ConnectToServer, which hides every connect-button
 * group and then raises OnServerSelected with the host, port, scheme and server type.
 * ShowConnectButtons and HideConnectButtons switch which button groups are visible.
 */
using System;
using Core;
using Core.ErrorHandling;
using Core.Resources.Dynamic;
using Core.Utilities.Extensions;
using Core.Utilities.GameObject;
using GameSettings;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using UnityEngine;
using Application = UnityEngine.Application;

namespace UI.NScreens.NLoginScreen
{
    public class LoginScreen : QUATELORScreen
    {
        /// <summary>
        /// Carries the chosen server to OnServerSelected subscribers. The constructor takes scheme
        /// before type, and all properties are read-only from outside.
        /// </summary>
        public class ServerSelectedEventArgs : EventArgs
        {
            public ServerSelectedEventArgs(string host, string port, string scheme, ApplicationSettings.ServerType type)
            {
                Host = host;
                Port = port;
                Type = type;
                Scheme = scheme;
            }

            public string Host { get; private set; }
            public string Port { get; private set; }
            public string Scheme { get; private set; }
            public ApplicationSettings.ServerType Type { get; private set; }
        }

        /// <summary>
        /// A plain public delegate field, not an event, so any caller can replace or invoke it.
        /// ConnectToServer checks it for null, so having no subscriber simply drops the selection.
        /// </summary>
        public Action<ServerSelectedEventArgs> OnServerSelected;

        public GameObject ConnectButtonsDebug;
        public GameObject ConnectButtonsPreRelease;
        public GameObject ConnectButtonsRelease;
        [SerializeField]
        protected Transform CraftsPivot;
        [SerializeField]
        protected Transform LoginContainerPivot;
        [SerializeField]
        protected GameObject Decorations;

        [SerializeField]
        protected UILabel LabelVersion;
        [SerializeField]
        protected NLocalizedButton SupportButton;
        public QUATELOR.Widgets.NProgressBar ProgressBar;

        private WTLDebugPanel _debugPanel;

        public override ScreenType ScreenType
        {
            get { return ScreenType.Login; }
        }

        protected override void ScreenAwake()
        {
            base.ScreenAwake();
            SupportButton.onClick.AddIfNotPresent(OpenSupportWindow);

            var app = MainApplication.Instance;
            app.NotificationSystem.Hide();
            // Decoration needs enough memory: iPhone players always qualify, while other platforms
            // need more than 768 MB reported by the performance service.
            LabelVersion.gameObject.SetActive(false);

            // On these platforms we have enough memory to decorate the scene
            if (Application.platform == RuntimePlatform.IPhonePlayer || app.Performance.GetDeviceMemoryMb() > 768)
            {
                // Should we decorate the login screen?
                if (!(MainApplication.Instance.Preferences).BatterySaving)
                {
                    var loginCrafts =
                        (GameObject) MainResources.GetResourceDirectStatic(
                            "QUATELORScreens/LoginScreen/LoginScreenCrafts");
                    var craftsObj = GameObjectUtilities.Instantiate(loginCrafts);
                    // Setting transform.parent keeps the world transform, so the local position
                    // and scale are reset afterwards to put the crafts exactly at the pivot at
                    // unit size.
                    craftsObj.transform.parent = CraftsPivot;
                    craftsObj.transform.localPosition = Vector3.zero;
                    craftsObj.transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Sends a support report through the error reporter before opening the help conversation.
        /// </summary>
        private void OpenSupportWindow()
        {
            ErrorReporter.SendSupportMessage();
            MainApplication.Instance.MainHelpShift.ShowConversation();
        }

        private void CreateButtons()
        {
            var settings = MainApplication.Instance.ApplicationSettings;

            CreateButton(0, ConnectButtonsRelease.transform, settings.ReleaseServer);
        }

        /// <summary>
        /// Builds one server button from a prefab. The index prefixes the object name, so buttons
        /// sort in creation order. The label shows a "[Master] " or "[Game]" tag followed by the
        /// server name, and on a second line the host, a colon and space, then the port.
        /// </summary>
        private void CreateButton(
            int index,
            Transform container,
            ApplicationSettings.ServerDescription description)
        {
            var prefab =
                (GameObject)
                MainResources.GetResourceDirectStatic("QUATELORScreens/LoginScreen/LoginServerButton");
            var obj = GameObjectUtilities.Instantiate(prefab);
            obj.name = index + "_WtlServerButton_" + description.Name;
            obj.GetComponentInChildren<UILabel>().text = (description.Type == ApplicationSettings.ServerType.Master
                                                              ? "[Master] "
                                                              : "[Game]") + description.Name + "\n" +
                                                         description.Host + ": " +
                                                         description.Port;
            // The closure captures the description, so each button connects to its own server even
            // though all share this method.
            obj.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                                                                       {
                                                                           uLogger.Log("Connect to " + description.Host + ":" + description.Port, uLogLevel.Info);
                                                                           ConnectToServer(description.Host,
                                                                                           description.Port,
                                                                                           description.Scheme,
                                                                                           description.Type);
                                                                       }));
            obj.transform.parent = container;
            obj.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Also turns on Decorations when present. ShowConnectButtons does not turn them off again.
        /// </summary>
        public void HideConnectButtons()
        {
            if (_debugPanel != null)
            {
                _debugPanel.gameObject.SetActive(false);
            }
            if (Decorations != null)
            {
                Decorations.gameObject.SetActive(true);
            }
            ConnectButtonsDebug.SetActive(false);
            ConnectButtonsPreRelease.SetActive(false);
            ConnectButtonsRelease.SetActive(false);
        }

        /// <summary>
        /// Only the release group is ever shown here; the debug and pre-release groups stay hidden.
        /// </summary>
        public void ShowConnectButtons()
        {
            if (_debugPanel != null)
            {
                _debugPanel.gameObject.SetActive(false);
            }
            ConnectButtonsDebug.SetActive(false);
            ConnectButtonsPreRelease.SetActive(false);
            ConnectButtonsRelease.SetActive(true);
        }

        private void OnConnectRequested()
        {
            HideConnectButtons();
        }

        /// <summary>
        /// The buttons are hidden before the event fires, so they disappear even if nobody listens.
        /// </summary>
        private void ConnectToServer(
            string host,
            string port,
            string scheme,
            ApplicationSettings.ServerType type)
        {
            OnConnectRequested();
            if (OnServerSelected != null)
            {
                OnServerSelected(new ServerSelectedEventArgs(host, port, scheme, type));
            }
        }

        /// <summary>
        /// Skipped entirely when MainApplication.Instance is null; otherwise it undoes the
        /// notification hiding and the support-button handler from ScreenAwake.
        /// </summary>
        protected override void OnDisable()
        {
            var app = MainApplication.Instance;
            if (app != null)
            {
                app.NotificationSystem.Show();
                SupportButton.onClick.RemoveIfPresent(OpenSupportWindow);
            }
        }
    }
}
