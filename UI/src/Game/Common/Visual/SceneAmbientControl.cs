/*
 * Keeps the scene's trilight ambient colors and fog in RenderSettings and blends them toward
 * target values over time. Callers pass SoftTransition both a start set and an end set, which it
 * stores in its fields. It then either applies the end set at once, or starts a coroutine that
 * lerps from start to end each frame and finally snaps to the end. One static instance is created
 * lazily by GetInstance or explicitly by Init, and is removed by Uninit. SoftTransition does not
 * stop an earlier coroutine, so a caller that wants only one blend running stops coroutines first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

namespace Game.Common.Visual
{
    public class SceneAmbientControl : MonoBehaviour
    {
        /// <summary>
        /// Both Awake and Init set this. GetInstance calls Init whenever it reads as null, which
        /// includes after the component is destroyed, since Unity's == null reports destroyed
        /// objects as null.
        /// </summary>
        private static SceneAmbientControl _instance;

        public AmbientMode AmbientMode = AmbientMode.Trilight;

        private Color _oldSkyColor = Color.black;     
        private Color _oldEquatorColor = Color.black;
        private Color _oldGroundColor = Color.black;

        public Color SkyColor = Color.black;
        public Color EquatorColor = Color.black;
        public Color GroundColor = Color.black;

        public float EnableTransitionDuration = 1; 
        public float DisableTransitionDuration = 0.5f; 
        
        private Color _oldFogColor = Color.black;
        public Color FogColor = Color.black;

        private float _oldFogStartDistance = 250f;
        private float _oldFogEndDistance = 650f;
        public float FogStartDistance = 250f;
        public float FogEndDistance = 650f; 

        /// <summary>
        /// Only InstantTransition applies this, so fog is switched on or off at the end of a soft
        /// transition, not during the blend.
        /// </summary>
        private bool _fogEnabled;

        protected void Awake()
        {
            _instance = this;
        }

        public static void Init()
        {
            // AddComponent runs Awake, which already stores the instance; the next line then
            // assigns the same component again.
            GameObject go = new GameObject();
            go.AddComponent<SceneAmbientControl>();
            _instance = go.GetComponent<SceneAmbientControl>();
            go.name = "-SceneAmbientControl";

            // Trilight mode is set so that Unity uses the sky, equator and ground colors this
            // class writes for ambient light.
            RenderSettings.ambientMode = AmbientMode.Trilight;
        }

        public static void Uninit()
        {
            Destroy(_instance);
        }

        /// <summary>
        /// Writes the current targets straight into RenderSettings, with no blend and without
        /// touching the fog enabled flag.
        /// </summary>
        public void SetEnvironment()
        {
            RenderSettings.ambientEquatorColor = EquatorColor;
            RenderSettings.ambientGroundColor = GroundColor;
            RenderSettings.ambientSkyColor = SkyColor;

            RenderSettings.fogColor = FogColor;

            RenderSettings.fogStartDistance = FogStartDistance;
            RenderSettings.fogEndDistance = FogEndDistance;
        }

        public static SceneAmbientControl GetInstance()
        {
            if (_instance == null)
                Init();

            return _instance;
        }

        public void SoftTransition(float transitionDuration,
                                   Color olEquatorColor,
                                   Color olGroundColor,
                                   Color olSkyColor,
                                   Color olFogColor,
                                   float olFogStartDistance,
                                   float olFogEndDistance,
                                   Color newEquatorColor,
                                   Color newGroundColor,
                                   Color newSkyColor,
                                   Color newFogColor,
                                   float newFogStartDistance,
                                   float newFogEndDistance,
                                   bool newFogEnabled)
        {
            _oldEquatorColor = olEquatorColor;
            _oldGroundColor = olGroundColor;
            _oldSkyColor = olSkyColor;
            _oldFogColor = olFogColor;
            _oldFogStartDistance = olFogStartDistance;
            _oldFogEndDistance = olFogEndDistance;

            EquatorColor = newEquatorColor;
            GroundColor = newGroundColor;
            SkyColor = newSkyColor;
            FogColor = newFogColor;
            FogStartDistance = newFogStartDistance;
            FogEndDistance = newFogEndDistance;
            _fogEnabled = newFogEnabled;

            // A duration of zero, a negative one, or anything smaller than float.Epsilon applies
            // the targets within this call, with no coroutine.
            if (transitionDuration < float.Epsilon)
                InstantTransition();
            else
                StartCoroutine(SoftTransitionCoroutine(transitionDuration));
        }

        private IEnumerator SoftTransitionCoroutine(float tDuration)
        {
            float timeLeft = tDuration;
            // The first pass uses a factor of 0, so the start values are written before any time
            // passes.
            while (timeLeft > 0)
            {
                // The lerp factor goes from 0 up toward 1 as timeLeft counts down. For example, with
                // tDuration 2 and timeLeft 0.5 the factor is 0.75.
                RenderSettings.ambientEquatorColor = Color.Lerp(_oldEquatorColor, EquatorColor, 1 - timeLeft / tDuration);
                RenderSettings.ambientGroundColor = Color.Lerp(_oldGroundColor, GroundColor, 1 - timeLeft / tDuration);
                RenderSettings.ambientSkyColor = Color.Lerp(_oldSkyColor, SkyColor, 1 - timeLeft / tDuration);
                RenderSettings.fogColor = Color.Lerp(_oldFogColor, FogColor, 1 - timeLeft / tDuration);

                RenderSettings.fogStartDistance = Mathf.Lerp(_oldFogStartDistance, FogStartDistance,
                    1 - timeLeft / tDuration);

                RenderSettings.fogEndDistance = Mathf.Lerp(_oldFogEndDistance, FogEndDistance, 1 - timeLeft / tDuration);

                // Time.deltaTime is scaled time, so with Time.timeScale at 0 the blend never
                // advances.
                timeLeft -= Time.deltaTime;

                yield return null;
            }

            // The factor on the last frame stays below 1, so this write makes the end values exact
            // and also applies the fog flag.
            InstantTransition();
        }

        private void InstantTransition()
        {
            RenderSettings.ambientEquatorColor = EquatorColor;
            RenderSettings.ambientGroundColor = GroundColor;
            RenderSettings.ambientSkyColor = SkyColor;
            RenderSettings.fogColor = FogColor;
            RenderSettings.fogStartDistance = FogStartDistance;
            RenderSettings.fogEndDistance = FogEndDistance;
            RenderSettings.fog = _fogEnabled;
        }
    }
}
