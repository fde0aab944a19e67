/*
 * On each reconnect update the object is deactivated and then reactivated about one frame later,
 * which makes Unity run OnDisable and OnEnable again on it and its children. The subscription made
 * in Awake is removed in OnDestroy.
 */
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Logic.Transferable;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;

namespace UI.NScreens.NLocalMapScreen
{
    using System;

    public class BuildingLabelsController : MonoBehaviour
    {
        [Header("Config")]
        public float ShowDuration = 0.1f;
        public float HideDuration = 0.1f;

        private void Awake()
        {
            MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(this.ReOpen);
        }

        private void ReOpen(SA.Shared.Logic.Transferable.StartSessionData session)
        {
            gameObject.SetActive(false);
            // Invoke waits Time.deltaTime seconds, roughly one frame, before reactivating.
            this.Invoke(nameof(this.ReOpenEnd), Time.deltaTime);
        }
        private void ReOpenEnd()
        {
            gameObject.SetActive(true);
        }

        private void OnDestroy()
        {
            // Skips the removal when MainApplication.Instance is null.
            if (MainApplication.Instance != null)
            {
                MainApplication.Instance.UpdateAfterReconnectEvent.Del(this.ReOpen);
            }
        }
    }
}
