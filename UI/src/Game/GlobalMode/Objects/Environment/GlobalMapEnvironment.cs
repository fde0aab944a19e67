/*
 * Sets up the global map's background and decorations and lowers detail according to device
 * performance. Init prepares the quality objects, the galaxy visuals and the zoom fades of active
 * decorations, and Activate applies the initial performance status once per instance. The last
 * applied status is static and shared by all instances, and a status whose enum value is greater
 * than it is ignored, so quality only steps toward lower settings. Applying a status switches off
 * flagged decorations and sets a lower visual quality for the poorer statuses.
 */
using Core;
using static Core.Hardware.MainPerformance;
using Game.GlobalMode.Visual.EntityVisuals;
using Game.GlobalMode.Visual.MaterialsController;
using Game.GlobalMode.Visual.Miscellaneous;
using Game.GlobalMode.Visual.ZoomVisuals;
using Game.GlobalMode.Viewport;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.GlobalMode.Objects.Environment
{
    /// <summary>
    /// Serialized entry for one decoration: its object, whether it may be switched off on weak
    /// devices, its zoom fade, and the status at which it is switched off.
    /// </summary>
    [Serializable]
    public class GlobalMapDecoration
    {
        public GameObject Object;
        public bool DisableOnLowPerformace;
        public ZoomFade Fade;
        public PerformanceStatus DisableTriggerMode;
    }

    public class GlobalMapEnvironment : MonoBehaviour
    {
        [SerializeField] protected GalaxyVisuals GalaxyVisuals;

        public List<GlobalMapDecoration> Decorations;

        public List<QualityMode> QualityObjects;

        private bool _activated;
        /// <summary>
        /// Static, so the value persists across instances of this component and across scene loads
        /// for the life of the process.
        /// </summary>
        public static PerformanceStatus? PreviousStatus;

        public void Init(GlobalMapCameraViewport viewport, SharedMaterialsController materialsController)
        {
            foreach (QualityMode o in QualityObjects)
            {
                o.Init();
            }

            GalaxyVisuals.Init(viewport, materialsController);

            foreach (GlobalMapDecoration decoration in Decorations)
            {
                // Only active decorations that have a fade get it initialised and activated.
                if (decoration.Object == null || !decoration.Object.activeSelf)
                {
                    continue;
                }
                ZoomFade zoomFade = decoration.Fade;
                if (zoomFade == null)
                {
                    continue;
                }
                zoomFade.Init(viewport, materialsController, true);
                zoomFade.Activate();
            }
        }

        public void Activate()
        {
            // This guard is per instance; the static PreviousStatus can still cause ChangeStatusTo
            // to reject the status.
            if (_activated)
            {
                return;
            }

            _activated = true;
            ChangeStatusTo(MainApplication.Instance.Performance.InitialStatus);
        }

        public void Uninit()
        {
            foreach (GlobalMapDecoration decoration in Decorations)
            {
                if (decoration.Object == null || !decoration.Object.activeSelf)
                {
                    continue;
                }

                if (decoration.Fade == null)
                {
                    continue;
                }

                decoration.Fade.Uninit();
            }
        }

        private void ChangeStatusTo(PerformanceStatus currentStatus)
        {
            // A status with a greater enum value than the last applied one is skipped entirely, so
            // neither decorations nor quality change.
            if ((PreviousStatus != null) && (currentStatus > PreviousStatus.Value))
            {
                return;
            }

            PreviousStatus = currentStatus;
            DisableDecorations(currentStatus);

            // Any status other than these three leaves the visual quality as it was.
            switch (currentStatus)
            {
                case PerformanceStatus.Vl:
                case PerformanceStatus.L:
                    SetQuality(VisualQuality.Low);
                    break;
                case PerformanceStatus.N:
                    SetQuality(VisualQuality.Medium);
                    break;
            }
        }

        private void DisableDecorations(PerformanceStatus newStatus)
        {
            if (Decorations == null)
            {
                return;
            }

            // An active, flagged decoration is switched off when the new status does not compare
            // greater than its DisableTriggerMode; for a trigger of L, a new status of L disables
            // it.
            foreach (GlobalMapDecoration decoration in Decorations.Where(x =>  x != null && 
                                                                               x.DisableOnLowPerformace && 
                                                                               x.Object != null && 
                                                                               x.Object.activeSelf &&
                                                                               !(newStatus > x.DisableTriggerMode)))
            {
                decoration.Object.SetActive(false);
                uLogger.Log("Disabling " + decoration.Object.name);
            }
        }

        public void SetQuality(VisualQuality visualQuality)
        {
            foreach (QualityMode q in QualityObjects)
            {
                // The same first argument, 0f, is passed to every quality object along with the
                // new level.
                q.UpdateQuality(0f, visualQuality);
            }
            uLogger.Log("Visual Quality Level now is: " + visualQuality);
        }
    }
}
