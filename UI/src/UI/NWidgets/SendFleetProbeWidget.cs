/*
 * Drives a probe visual that a dedicated camera draws into a RenderTexture displayed by a
 * UITexture. Show picks a color scheme, by NPC faction when a target is given, then sets animator
 * parameters and fades an extra container in with DOTween; Hide reverses both. OnEnable creates
 * the render texture and subscribes to the animator listener's hidden-state event, and OnDisable
 * undoes both and destroys the texture. _gameObject is switched off only when the Hidden state is
 * entered while IsVisible is still false.
 */
using DG.Tweening;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens;
using UnityEngine;

namespace UI.NWidgets
{
    public class SendFleetProbeWidget : MonoBehaviour
    {
        [SerializeField]
        private AnimatorPersistentStateWidget _animator;

        [SerializeField]
        private AnimatorEventsListenerWidget _animatorListener;

        [SerializeField]
        private UITexture _renderTarget;

        [SerializeField]
        private Camera _renderCamera;

        [SerializeField]
        private GameObject _gameObject;

        [SerializeField]
        private float _resolutionBuff = 2f;
        
        [SerializeField]
        private UIWidget _containerExtra;

        [SerializeField]
        private float _containerExtraShowDelay = 0.5f;

        [SerializeField]
        private float _containerExtraShowTime = 1f;

        [SerializeField]
        private Ease _containerExtraShowEase = Ease.InOutExpo;
        
        [SerializeField]
        private float _containerExtraHideTime = 0.7f;

        [SerializeField]
        private Ease _containerExtraHideEase = Ease.InOutExpo;

        [SerializeField]
        private Renderer _radarRenderer;

        [SerializeField]
        private Light _light;

        /// <summary>
        /// Indexed by ColorSchemeIndex cast to int, so the inspector order must match the enum:
        /// Default, PirateMetal, PirateAnti, PiratePoly.
        /// </summary>
        [SerializeField]
        private ColorScheme[] _colorSchemes;

        /// <summary>
        /// Replaced by each SetColorScheme call; the serialized value is only what
        /// RefreshColorScheme applies until then.
        /// </summary>
        [SerializeField]
        private ColorScheme _currentColorScheme;


        private const string AnimatorParamIsVisible = "IsVisible";

        private const string AnimatorParamIsActive = "IsActive";

        private const string AnimatorParamShowImmediately = "ShowImmediately";

        private const string AnimatorParamHideImmediately = "HideImmediately";


        private RenderTexture _renderTexture;


        public void Show(bool immediately, GalaxyEntity target)
        {
            // Non-NPC targets and NPC factions outside these three cases keep the Default scheme.
            var colorSchemeIndex = ColorSchemeIndex.Default;

            if (target.IsNpc)
            {
                var npc = target as NpcStation;

                switch (npc.Faction)
                {
                    case NpcFaction.Metal:
                        colorSchemeIndex = ColorSchemeIndex.PirateMetal;
                        break;
                    case NpcFaction.Polymer:
                        colorSchemeIndex = ColorSchemeIndex.PiratePoly;
                        break;
                    case NpcFaction.Antimatter:
                        colorSchemeIndex = ColorSchemeIndex.PirateAnti;
                        break;
                }
            }

            Show(immediately, colorSchemeIndex);
        }

        public void Show(bool immediately, ColorSchemeIndex colorSchemeIndex = ColorSchemeIndex.Default)
        {
            SetColorScheme(colorSchemeIndex);
            
            if (immediately)
            {
                ShowImmediately();
            }
            else
            {
                Show();
            }
            // Activated after the animator parameters are set, so the animator starts in the
            // requested show mode.
            _gameObject.SetActive(true);
        }

        public void Hide(bool immediately)
        {
            if (immediately)
            {
                HideImmediately();
            }
            else
            {
                Hide();
            }
        }

        public void ActivateRadar(bool immediately)
        {
            ActivateRadar();
            _animator.SetTrigger("ActivateImmediately");
        }

        public void DeactivateRadar()
        {
            _animator.SetBool(AnimatorParamIsActive, false);
        }

        [ContextMenu(nameof(Show))]
        private void Show()
        {
            _animator.SetBool(AnimatorParamIsVisible, true);
            // Kills any running fade with this widget as id, so a show and a hide never run
            // together. The new fade starts from the current alpha, so an interrupted hide
            // reverses from where it stopped.
            DOTween.Kill(this);
            DOTween.To(() => _containerExtra.alpha,
                value => _containerExtra.alpha = value,
                1f,
                _containerExtraShowTime)
                .SetEase(_containerExtraShowEase)
                .SetDelay(_containerExtraShowDelay)
                .SetId(this);
        }

        [ContextMenu(nameof(ShowImmediately))]
        private void ShowImmediately()
        {
            Show();
            // Completing the tween just started (complete = true) jumps alpha straight to 1,
            // skipping the delay. The trigger then lets the animator skip its show transition.
            DOTween.Kill(this, true);
            _animator.SetTrigger(AnimatorParamShowImmediately);
        }

        [ContextMenu(nameof(Hide))]
        private void Hide()
        {
            _animator.SetBool(AnimatorParamIsVisible, false);
            DOTween.Kill(this);
            DOTween.To(() => _containerExtra.alpha,
                value => _containerExtra.alpha = value,
                0f,
                _containerExtraHideTime)
                .SetEase(_containerExtraHideEase)
                .SetId(this);
        }

        private void HideImmediately()
        {
            Hide();
            // Completes the fade so alpha is 0 at once. The widget's own gameObject is then
            // deactivated, not _gameObject.
            DOTween.Kill(this, true);
            
            gameObject.SetActive(false);
        }

        private void ActivateRadar()
        {
            _animator.SetBool(AnimatorParamIsActive, true);
        }

        private void OnEnable()
        {
            // Paired with the Del in OnDisable so repeated enable/disable cycles do not stack
            // handlers.
            _animatorListener.OnStateHiddenEntered.Subscribe(HandleStateHiddenEntered);
            var resolution = new Vector2(_renderTarget.width, _renderTarget.height);
            resolution *= _resolutionBuff;

            // Uses a 16-bit depth buffer, with mipmaps regenerated automatically for the bilinear
            // sampling of the scaled-down UITexture.
            _renderTexture = new RenderTexture((int) resolution.x, (int) resolution.y, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear)
            {
                useMipMap = true,
                autoGenerateMips = true,
                wrapMode = TextureWrapMode.Clamp,
                filterMode = FilterMode.Bilinear,
                antiAliasing = 1
            };
            _renderCamera.targetTexture = _renderTexture;
            _renderTarget.mainTexture = _renderTexture;
        }

        private void OnDisable()
        {
            _animatorListener.OnStateHiddenEntered.Del(HandleStateHiddenEntered); 
            DeactivateRadar();
            HideImmediately();

            _renderCamera.targetTexture = null;
            _renderTarget.mainTexture = null;
            // Destroys the texture made in OnEnable, so each enable gets a fresh texture sized to
            // the UITexture's current dimensions.
            Destroy(_renderTexture);
        }

        private void HandleStateHiddenEntered()
        {
            // Hidden can be entered after a new Show has already set IsVisible; in that case the
            // object stays active.
            if (_animator.GetBool(AnimatorParamIsVisible))
            {
                return;
            }

            _gameObject.SetActive(false);
        }

        private void SetColorScheme(ColorSchemeIndex colorSchemeIndex)
        {
            _currentColorScheme = _colorSchemes[(int) colorSchemeIndex];
            RefreshColorScheme();
        }

        private void RefreshColorScheme()
        {
            _renderTarget.color = _currentColorScheme.OutlineColor;
            // Renderer.material gives this renderer its own material instance, so the color change
            // does not touch the shared asset.
            _radarRenderer.material.color = _currentColorScheme.RadarColor;
            _light.color = _currentColorScheme.LightColor;
        }

        /// <summary>
        /// Serializable so the scheme array can be edited in the inspector.
        /// </summary>
        [System.Serializable]
        public class ColorScheme
        {
            public Color OutlineColor;
            public Color LightColor;
            public Color RadarColor;

            public ColorScheme(Color outlineColor, Color lightColor, Color radarColor)
            {
                OutlineColor = outlineColor;
                LightColor = lightColor;
                RadarColor = radarColor;
            }
        }


        public enum ColorSchemeIndex
        {
            Default,
            PirateMetal,
            PirateAnti,
            PiratePoly
        }
    }
}
