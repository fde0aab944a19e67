/*
 * Routes the UI camera's output through an offscreen render texture and draws it back with a plain
 * or an effect material, so glitch effects can cover the whole UI. Init points the UI camera at a
 * screen-sized texture, and Deinit detaches it. OnPostRender blits that texture each frame through
 * the current material. PlayFx switches to the effect material and plays an animator state named
 * after the effect; OnFullscreenFxEnd switches back and stops the animator. The first instance to
 * start is kept in the static Instance.
 */
using System;
using UnityEngine;
using Core;

namespace Game.Common.Visual
{
    [ExecuteInEditMode]
    public class QuateLorFullscreenFx : MonoBehaviour
    {
        [SerializeField]
        private bool _on;

        public Material RegularMaterial;
        public Material FXMaterial;

        public float AbberationXOffset = 1.0f;
        public float AbberationYOffset = 1.0f;

        public float DisplacementPower = 1.0f;
        public float DisplacementOffsetX = 0.0f;
        public float DisplacementOffsetY = 0.0f;



        public static QuateLorFullscreenFx Instance;


        private Vector2 _cachedGameViewSize;

        [SerializeField]
        private Material _curMaterial;

        private Animator _currAnimator;

        private RenderTexture _uifxRt;

        public enum Effect
        {
            ChromaticAbberation_Light,
            ChromaticAbberation_Heavy,
        }


        public bool On
        {
            get { return _on; }
            set
            {
                // The material is swapped together with the flag, so setting On by itself changes
                // what OnPostRender draws.
                _curMaterial = value ? FXMaterial : RegularMaterial;
                _on = value;
            }
        }

        public void PlayFx(Effect effectType)
        {
            Debug.Log("PlayFx " + effectType.ToString());
            On = true;
            _currAnimator.enabled = true;
            // The state name is the enum value's name, so the animator needs states named exactly
            // like the Effect members.
            _currAnimator.Play(effectType.ToString(), 0);
        }

        public void OnFullscreenFxEnd()
        {
            Debug.Log("OnFullscreenFxEnd");
            On = false;
            _currAnimator.Play("Idle", 0);
            _currAnimator.enabled = false;
        }

        // Use this for initialization
        void Start()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private bool _isInitialized;

        private void Init()
        {
            // The animator is fetched before the guard, so it is refreshed even when the camera is
            // missing or setup has already run.
            _currAnimator = GetComponent<Animator>();

            if (!UICamera.mainCamera || _isInitialized)
                return;

            // The texture is sized once from the current screen and has a 24-bit depth buffer;
            // Reinit rebuilds it at the new screen size.
            _uifxRt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            _uifxRt.filterMode = FilterMode.Bilinear;
            _uifxRt.autoGenerateMips = false;
            _uifxRt.anisoLevel = 0;


            UICamera.mainCamera.targetTexture = _uifxRt;

            _curMaterial = _on ? FXMaterial : RegularMaterial;

            _isInitialized = true;

        }

        private void Deinit()
        {

            if (!_isInitialized)
                return;

            if (UICamera.mainCamera != null)
            {
                UICamera.mainCamera.targetTexture = null;
            }

            if (_uifxRt != null)
            {
                _uifxRt.DiscardContents();
                try { _uifxRt = null; }
                catch (Exception e) { Debug.Log(e.Message); }
            }

            _isInitialized = false;
        }


        void OnPostRender()
        {

            if (_curMaterial == null)
            {
                _curMaterial = RegularMaterial;
            }

            // Shader parameters are pushed only while the effect is on and image effects are
            // supported; the blit below runs in either case.
            if (On && SystemInfo.supportsImageEffects )
            {
                _curMaterial.SetFloat("_AberrationOffsetX", AbberationXOffset);
                _curMaterial.SetFloat("_AberrationOffsetY", AbberationYOffset);

                _curMaterial.SetFloat("_DisplacementPower", DisplacementPower);
                _curMaterial.SetFloat("_DisplacementOffsetX", DisplacementOffsetX);
                _curMaterial.SetFloat("_DisplacementOffsetY", DisplacementOffsetY);
            }

            Graphics.Blit(_uifxRt, _curMaterial);

        }

        private void Reinit()
        {
            Deinit();
            Init();
        }

        [ContextMenu("PlayHardGlitch")]
        void PlayHardGlitch()
        {
            PlayFx(Effect.ChromaticAbberation_Heavy);
        }

        [ContextMenu("PlayLightGlitch")]
        void PlayLightGlitch()
        {
            PlayFx(Effect.ChromaticAbberation_Light);
        }
    }
}
