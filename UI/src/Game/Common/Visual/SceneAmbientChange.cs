using Core.Utilities.Other;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Common.Visual
{
    /// <summary>
    /// Applies this object's ambient and fog preset while it is enabled and eases back to the
    /// captured base values when it is disabled. The transitions themselves run on the shared
    /// SceneAmbientControl.
    /// </summary>
    public class SceneAmbientChange : MonoBehaviour
    {
        /// <summary>
        /// Static, so the base ambient is captured once per active scene by whichever instance
        /// enables first. Later instances reuse it instead of capturing another preset as the base.
        /// </summary>
        private static bool _baseColorSet;
        private static int _baseSceneHandle;

        private static Color oldSkyColor;       // The old world ambient sky color
        private static Color oldEquatorColor;   // The old world ambient equator color
        private static Color oldGroundColor;    // The old world ambient ground color
        private static Color oldFogColor;       // The old world ambient fog color
        private static float oldFogStartDistance;    // The old world ambient fog start distance
        private static float oldFogEndDistance;      // The old world ambient fog end distance
        private static bool oldFogEnabled;

        public bool fog;

        public Color skyColor = Color.black;        // The new world ambient sky color
        public Color equatorColor = Color.black;    // The new world ambient equator color
        public Color groundColor = Color.black;     // The new world ambient ground color

        public float enableTransitionDuration = 1; // The time, in seconds, the lerp takes to complete
        public float disableTransitionDuration = 0.5f; // The time, in seconds, the lerp takes to complete

        public Color fogColor = Color.black;
        public float fogStartDistance = 250f;
        public float fogEndDistance = 650f; 

        public bool PlayOnEnable = true;

        private void Awake()
        {
            MovingCameraComponent movingCameraComponent = GetComponent<MovingCameraComponent>();
            if (movingCameraComponent != null)
            {
                // When a MovingCameraComponent sits on the same object, each start of its movement
                // replays the transition with the enable duration.
                movingCameraComponent.StartMoving += PlayTransition;
            }
        }

        public void ChangeTo(float transitionDuration)
        {
            // Captures the scene's own ambient only once per active scene (the one whose lighting
            // RenderSettings holds; this object may sit in another, e.g. a DontDestroyOnLoad
            // container). Capturing on every enable would record another instance's preset as the
            // base and make ChangeBack restore that preset.
            if (!_baseColorSet || _baseSceneHandle != SceneManager.GetActiveScene().handle)
            {
                _baseSceneHandle = SceneManager.GetActiveScene().handle;
                oldSkyColor = RenderSettings.ambientSkyColor;
                oldEquatorColor = RenderSettings.ambientEquatorColor;
                oldGroundColor = RenderSettings.ambientGroundColor;
                oldFogColor = RenderSettings.fogColor;

                oldFogStartDistance = RenderSettings.fogStartDistance;
                oldFogEndDistance = RenderSettings.fogEndDistance;

                oldFogEnabled = RenderSettings.fog;
                
                _baseColorSet = true;
            }

            // With PlayOnEnable off, enabling only captures the base values. The preset is then
            // applied later through StartMoving.
            if ( PlayOnEnable)
            {
                PlayTransition(transitionDuration);
            }
        }

        public void ChangeBack(float transitionDuration)
        {
            Reset(transitionDuration);
        }

        protected void OnEnable()
        {
            ChangeTo(enableTransitionDuration);
        }

        protected void OnDisable()
        {
            Reset(disableTransitionDuration);
        }

        private void PlayTransition()
        {
            PlayTransition(enableTransitionDuration);
        }

        private void PlayTransition(float time)
        {
            // This Reset starts a zero-length transition back to the base values. The
            // SoftTransition call below then overwrites every target field with this preset.
            if (!PlayOnEnable)
                Reset(0);
            
            // Always starts from the captured base values, not from the current RenderSettings, so
            // a transition that is cut short jumps back to the base colours first.
            SceneAmbientControl.GetInstance()
                .SoftTransition(time, 
                oldEquatorColor , oldGroundColor , oldSkyColor , oldFogColor, oldFogStartDistance, oldFogEndDistance,
                equatorColor ,groundColor ,skyColor , fogColor, fogStartDistance, fogEndDistance, fog);
        }

        private void Reset(float time)
        {
            // Stops a running fade so that it can't keep writing RenderSettings after this restore
            // has begun. StopAllCoroutines acts on every coroutine of the shared control.
            SceneAmbientControl.GetInstance().StopAllCoroutines();
            // Starts from the current RenderSettings, so a half-finished fade-in eases back
            // smoothly instead of jumping.
            SceneAmbientControl.GetInstance()
                .SoftTransition(time,
                    RenderSettings.ambientEquatorColor , RenderSettings.ambientGroundColor , RenderSettings.ambientSkyColor,
                    RenderSettings.fogColor, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance,
                    oldEquatorColor, oldGroundColor, oldSkyColor, oldFogColor,
                    oldFogStartDistance, oldFogEndDistance, oldFogEnabled);
        }
    }
}
