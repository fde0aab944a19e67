/*
 * Manages three tutorial highlight objects, for an interface element, a building and an NPC. Each
 * is obtained through GetAndCreate from its resource path on first use and kept until Reset. If a
 * setup call throws, the error is reported silently, the cached object is dropped so the next
 * access fetches a fresh one, and the call is retried once, with a second failure swallowed. The
 * interface highlight remembers the rect it marks, so stopping it for a button works only when
 * that button resolves to the same rect.
 */
using Core.Analytics;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Core;
using SA.Shared.Logic.Storable.Quests;
using UI;
using UI.NParticles;
using UI.NStandalones;
using UnityEngine;

namespace QUATELOR.Particles
{
    public class NParticleSystem
    {
        public const string PathToTutorialInterfaceHighlight = "CommonWidgets/" + "TutorialHighlight/" + "NTutorialInterfaceHighlight";
        public const string PathToTutorialBuildingHighlight = "CommonWidgets/" + "TutorialHighlight/" + "NTutorialBuildingHighlightPrefab";
        public const string PathToTutorialNPCHighlight = "CommonWidgets/" + "TutorialHighlight/" + "NTutorialNPCHighlight";

        /// <summary>
        /// The rect last set up and shown. StopTutorialHighlight(UIButton) compares it by
        /// reference, and only the parameterless StopTutorialHighlight clears it.
        /// </summary>
        private UIRect _tutorialInterfaceHighlightedElement;

        private GameObject _tutorialInterfaceHighlight;
        private GameObject _tutorialBuildingHighlight;
        private GameObject _tutorialNPCHighlight;        
                
        /// <summary>
        /// Forgets the cached objects without deactivating or destroying them, so the next access
        /// fetches new ones; the remembered rect is kept.
        /// </summary>
        public void Reset()
        {
            _tutorialInterfaceHighlight = null;
            _tutorialBuildingHighlight = null;
            _tutorialNPCHighlight = null;
        }
        private GameObject TutorialInterfaceHighlight
        {
            get
            {
                var app = MainApplication.Instance;
                var resPath = app.MainResources;

                // The assignment inside ?? caches a non-null result; a null result is not stored,
                // so every later access tries the lookup again.
                return _tutorialInterfaceHighlight ?? (_tutorialInterfaceHighlight = resPath.GetAndCreate(PathToTutorialInterfaceHighlight).Instance);
            }
        }

        private GameObject TutorialBuildingHighlight
        {
            get
            {
                var app = MainApplication.Instance;
                var resPath = app.MainResources;

                return _tutorialBuildingHighlight ?? (_tutorialBuildingHighlight = resPath.GetAndCreate(PathToTutorialBuildingHighlight).Instance);
            }
        }

        private GameObject TutorialNPCHighlight
        {
            get
            {
                var app = MainApplication.Instance;
                var resPath = app.MainResources;

                return _tutorialNPCHighlight ?? (_tutorialNPCHighlight = resPath.GetAndCreate(PathToTutorialNPCHighlight).Instance);
            }
        }

        /// <summary>
        /// Wraps the internal setup with report, reset and a single retry.
        /// </summary>
        public void SetupTutorialHighlight(UIRect uiRect, bool updateResize = false, int sortingOrder = 15, Mesh mesh = null)
        {
            try
            {
                SetupTutorialHighlightInternal(uiRect, updateResize, sortingOrder, mesh);
            }
            catch(Exception ex)
            {
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.ParticleSystemErr, "Tutorial Highlight Exception", ex.ToString());
                // Clearing the field makes the retry fetch a new object; the old one is not
                // destroyed here.
                _tutorialInterfaceHighlight = null;

                // Хардкод, чтобы выжить если что (а вдруг рендер слетит)
                try
                {
                    SetupTutorialHighlightInternal(uiRect, updateResize, sortingOrder, mesh);
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// A button whose rect cannot be found gives null, which the internal setup treats as
        /// nothing to do.
        /// </summary>
        public void SetupTutorialHighlight(UIButton uiButton, bool updateResize = false, int sortingOrder = 15, Mesh mesh = null)
        {
            UIRect uiRect = FindRectForButton(uiButton);
            SetupTutorialHighlight(uiRect, updateResize, sortingOrder, mesh);
        }

        /// <summary>
        /// The null check also triggers the lazy fetch of the building highlight; the building's
        /// MeshFilter is passed on to NParticleBuildingContainer.
        /// </summary>
        public void SetupBuildingTutorialHighlight(Transform target, MeshFilter meshFilter, int sortingOrder = 15)
        {
            if(TutorialBuildingHighlight == null)
            {
                return; 
            }

            try
            {
                TutorialBuildingHighlight.GetComponent<NParticleBuildingContainer>().Setup(target, sortingOrder, meshFilter);
            }
            catch (Exception ex)
            {
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.ParticleSystemErr, "Tutorial Highlight Exception", ex.ToString());
                _tutorialBuildingHighlight = null;

                // Хардкод, чтобы выжить если что (а вдруг рендер слетит)
                try
                {
                    TutorialBuildingHighlight.GetComponent<NParticleBuildingContainer>().Setup(target, sortingOrder, meshFilter);
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// Highlights an NPC through the space container's NPC setup, which uses sorting order 15
        /// and the default radius of 3.
        /// </summary>
        public void SetupTutorialHighlight(Transform npcTransform)
        {
            if (TutorialNPCHighlight == null)
            {
                return;
            }

            try
            {
                TutorialNPCHighlight.GetComponent<NParticleSpaceContainer>().NPCHighlightSetup(npcTransform);
            }
            catch (Exception ex)
            {
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.ParticleSystemErr, "Tutorial Highlight Exception", ex.ToString());
                _tutorialNPCHighlight = null;

                // Хардкод, чтобы выжить если что (а вдруг рендер слетит)
                try
                {
                    TutorialNPCHighlight.GetComponent<NParticleSpaceContainer>().NPCHighlightSetup(npcTransform);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Hides the interface highlight only if the button maps to the rect it currently marks;
        /// unlike the parameterless overload, it leaves the remembered rect set.
        /// </summary>
        public void StopTutorialHighlight(UIButton uiButton)
        {
            // Checks the field rather than the property, so stopping never fetches a highlight
            // that was not there yet.
            if (_tutorialInterfaceHighlight == null || uiButton == null)
            {
                return;
            }

            var uiRect = FindRectForButton(uiButton);

            if (uiRect != _tutorialInterfaceHighlightedElement)
            {
                return;
            }

            TutorialInterfaceHighlight.SetActive(false);
        }

        /// <summary>
        /// Deactivates whichever highlights exist without releasing them, so later setups reuse the
        /// same objects.
        /// </summary>
        public void StopTutorialHighlight()
        {
            if (_tutorialInterfaceHighlight != null)
            {
                _tutorialInterfaceHighlight.gameObject.SetActive(false);
                _tutorialInterfaceHighlightedElement = null;
            }

            if (_tutorialBuildingHighlight != null)
            {
                _tutorialBuildingHighlight.gameObject.SetActive(false);
            }

            if (_tutorialNPCHighlight != null)
            {
                _tutorialNPCHighlight.gameObject.SetActive(false);
            }
        }

        public void ShowReward(List<UserQuestRewardInfo> rewards)
        {
            QUATELORSystem.Instance.RewardWidget.Show(new RewardStandaloneWidgetParams(rewards, 1f));
        }

        /// <summary>
        /// The rect is recorded and the object shown only after the container's Setup returns. That
        /// Setup logs its own exceptions, so a resize that fails inside it still ends with the
        /// highlight active.
        /// </summary>
        private void SetupTutorialHighlightInternal(UIRect uiRect, bool updateResize = false, int sortingOrder = 15, Mesh mesh = null)
        {
            if (uiRect == null || TutorialInterfaceHighlight == null)
            {
                return;
            }

            var tutorialHighlight = TutorialInterfaceHighlight.GetComponent<NParticleInterfaceContainer>();
            if (tutorialHighlight == null)
            {
                return;
            }

            tutorialHighlight.Setup(uiRect, updateResize, sortingOrder, mesh);
            _tutorialInterfaceHighlightedElement = uiRect;
            TutorialInterfaceHighlight.SetActive(true);
        }

        /// <summary>
        /// Reports any exception silently and returns null instead; a null button fails inside and
        /// ends up here.
        /// </summary>
        private UIRect FindRectForButton(UIButton uiButton)
        {
            UIRect result = null;

            try
            {
                result = FindRectForButtonInternal(uiButton);
            }
            catch (Exception e)
            {
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.Excp, e.ToString());
            }
            
            return result;
        }

        private UIRect FindRectForButtonInternal(UIButton uiButton)
        {
            // Uses the tween target's rect only when the target lies in the button's own
            // hierarchy, where IsChildOf is true for the button itself too; otherwise, or with no
            // tween target, it uses the button's own rect.
            UIRect result = uiButton.tweenTarget != null ?
                (uiButton.tweenTarget.transform.IsChildOf(uiButton.transform) ? uiButton.tweenTarget.GetComponent<UIRect>() : uiButton.GetComponent<UIRect>()) :
                uiButton.GetComponent<UIRect>();

            // Falls back to the first rect below the button, inactive ones included, without
            // refreshing anchors.
            if (result == null)
                result = uiButton.GetComponentInChildren<UIRect>(true);
            else
            {
                // GetComponentsInParent lists the nearest rect first, so walking backwards
                // refreshes anchors from the outermost ancestor inward, and each rect is computed
                // from parents that are already up to date.
                var rects = result.transform.GetComponentsInParent<UIRect>(true);
                for (int i = rects.Length - 1; i >= 0; i--)
                    rects[i].UpdateAnchors();
                result.UpdateAnchors();
            }

            return result;
        }
    }
}
