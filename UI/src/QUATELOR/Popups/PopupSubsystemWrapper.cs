/*
 * Manages one popup subsystem built from a prefab. The instance is created on Initialize or lazily
 * on the first Activate. Popups are shown through it, and when it reports being hidden,
 * OnPopupHidden is published. Its GameObject is then switched off a set number of Update calls
 * later. Initialize must come before Activate, because Prefab and Parent read the init params.
 * Deinitialize unhooks the hidden event and destroys the instance.
 */
using QUATELOR.Popups;
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;

namespace QUATELOR.Popups
{
    public class PopupSubsystemWrapper
    {
        public EventTrigger<PopupSubsystemWrapper> OnPopupHidden = new EventTrigger<PopupSubsystemWrapper>();
        private UIPopupSubSystem _workingSystem;
        private PopupSubsystemWrapperInitParams _initParams;

        private bool _isInitialized;
        private bool _isActive;

        private int _framesUntilDeactivation;

        private UIPopupSubSystem Prefab => _initParams.Prefab;
        private Transform Parent => _initParams.Parent;


        /// <summary>
        /// Read from the prefab, so the types are known before any instance exists.
        /// </summary>
        public UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes => _initParams.Prefab.ApplicableNotificationTypes;
        /// <summary>
        /// Uses the live instance when there is one, otherwise the prefab's value.
        /// </summary>
        public float MaxTimeShown => (_workingSystem ?? _initParams.Prefab).MaxTimeShown;

        public void Initialize(PopupSubsystemWrapperInitParams initParams)
        {
            // Repeated calls are ignored until Deinitialize clears the flag.
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;
            _initParams = initParams;

            if (Prefab.InstantiateOnInit)
            {
                InstantiateSubsystem();
            }
        }

        public void Activate(PopupSubsystemWrapperActivateParams activateParams, bool immediately = false)
        {
            // A popup still showing is hidden at once before the new one is shown.
            if (_isActive)
            {
                Deactivate(true);
            }

            // Unity's bool conversion treats a destroyed instance as false, so a destroyed
            // instance is recreated here too.
            if (!_workingSystem)
            {
                InstantiateSubsystem();
            }

            _isActive = true;

            if (!_workingSystem.gameObject.activeSelf)
            {
                _workingSystem.gameObject.SetActive(true);
            }

            _workingSystem.Show(activateParams.PopupParams, activateParams.PopupsCount);
        }

        public void Deactivate(bool immediately)
        {
            if (!_isActive)
            {
                return;
            }

            _isActive = false;

            // Deactivate(false) comes from HandlePopupHidden, after the subsystem has already
            // reported being hidden.
            if (immediately)
            {
                _workingSystem.HideImmediately();
            }

            // When the subsystem leaves its active state to the wrapper, this starts the countdown
            // Update uses to disable it.
            if (_workingSystem.HandleGameObjectActiveStatus)
            {
                _framesUntilDeactivation = _initParams.FramesUntilDeactivation;
            }
        }

        public void Deinitialize()
        {
            if (!_isInitialized)
            {
                return;
            }
            _isInitialized = false;

            if (!_workingSystem)
            {
                return;
            }

            _workingSystem.PopupHiddenEvent -= HandlePopupHidden;
            _workingSystem.Deinitialize();
            UnityEngine.Object.Destroy(_workingSystem.gameObject);
        }

        /// <summary>
        /// Returns true whatever the arguments.
        /// </summary>
        public bool HandleNewPopupParams(PopupParamsBase newPopupParams, List<PopupParamsBase> allPopupParams)
        {
            // Default behavior
            return true;
        }

        /// <summary>
        /// Does nothing while no countdown is pending. While uninitialized or active, it pauses if
        /// the subsystem leaves its active state to the wrapper. Otherwise each call counts down
        /// once and disables the GameObject at 0. With the default of 2, the first Update after
        /// Deactivate leaves 1 and the second disables the object.
        /// </summary>
        public void Update()
        {
            if (_framesUntilDeactivation == 0)
            {
                return;
            }

            if (!_isInitialized || _isActive)
            {
                if (_workingSystem.HandleGameObjectActiveStatus)
                {
                    return;
                }
            }
            _framesUntilDeactivation--;

            if (_framesUntilDeactivation > 0)
            {
                return;
            }
            _workingSystem.gameObject.SetActive(false);
        }

        /// <summary>
        /// Anchor runs before Initialize. Removing the handler before adding it keeps it attached
        /// only once.
        /// </summary>
        private void InstantiateSubsystem()
        {
            _workingSystem = UnityEngine.Object.Instantiate(Prefab, _initParams.Parent);
            _workingSystem.Anchor(_initParams.Parent);

            _workingSystem.Initialize(_initParams.PopupSystem);
            _workingSystem.PopupHiddenEvent -= HandlePopupHidden;
            _workingSystem.PopupHiddenEvent += HandlePopupHidden;
        }

        /// <summary>
        /// Publishing happens before Deactivate, so listeners still see the wrapper as active.
        /// </summary>
        private void HandlePopupHidden(UIPopupSubSystem popupSubsystem)
        {
            OnPopupHidden.Publish(this);
            Deactivate(false);
        }
    }

    public class PopupSubsystemWrapperActivateParams
    {
        public PopupParamsBase PopupParams;
        public int PopupsCount;

        public PopupSubsystemWrapperActivateParams(PopupParamsBase popupParams, int popupsCount)
        {
            PopupParams = popupParams;
            PopupsCount = popupsCount;
        }
    }

    public class PopupSubsystemWrapperInitParams
    {
        /// <summary>
        /// Number of Update calls to wait after a hide before the instance is disabled.
        /// </summary>
        private const int FramesUntilDeactivationDefault = 2;

        public Transform Parent;
        public UIPopupSystem PopupSystem;
        public UIPopupSubSystem Prefab;

        public int FramesUntilDeactivation = FramesUntilDeactivationDefault;

        public PopupSubsystemWrapperInitParams(Transform parent, UIPopupSystem popupSystem, UIPopupSubSystem prefab)
        {
            Parent = parent;
            PopupSystem = popupSystem;
            Prefab = prefab;
        }
    }
}
