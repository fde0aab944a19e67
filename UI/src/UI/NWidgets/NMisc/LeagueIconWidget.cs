/*
 * Shows a league's icon with a tinted glow and, for Platinum and higher ids, two particle layers
 * tinted with the league's light colour. The id overload looks the league up in the user or
 * corporation tables, and the LeagueParam overload fetches its colours. Both end in the
 * three-argument Setup, which hides the widget when there is no league and otherwise sets the
 * particles, glow and icon. SetLeagueParticleMaterials picks the underlay material by league level
 * and pre-simulates both systems.
 */
using System;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    public class LeagueIconWidget : MonoBehaviour
    {
        /// <summary>
        /// Alpha used for the glow sprite, replacing whatever alpha the league colour has.
        /// </summary>
        private const float GlowOpacity = 0.5f;
    
        [SerializeField] private ParticleSystem _underlayParticleSystem;
        [SerializeField] private ParticleSystem _overlayParticleSystem;
    
        [SerializeField] private Renderer _underlayParticleRenderer;
        [SerializeField] private Renderer _overlayParticleRenderer;

        [SerializeField] private UISprite _iconSprite;
        [SerializeField] private UISprite _glowSprite;
    
        [SerializeField] private Material _platinumParticleMaterial;
        [SerializeField] private Material _diamondParticleMaterial;
        [SerializeField] private Material _overlayParticleMaterial;

        /// <summary>
        /// Passed to LeagueHelper when picking the icon sprite, together with whether the league is
        /// corporate.
        /// </summary>
        [SerializeField] private IconsHelper.SpriteSizeType _iconSize = IconsHelper.SpriteSizeType.Large;

        /// <summary>
        /// Alpha given to the underlay particles' start colour; the overlay's alpha below works the
        /// same way.
        /// </summary>
        [SerializeField][Range(0.0f, 1f)]
        private float _underlayFxOpacity = 0.55f;  
    
        [SerializeField][Range(0.0f, 1f)]
        private float _overlayFxOpacity = 0.18f;

        private QUATELOR.Common.RendererUIDrawQueueSetter _underlayDrawQueueSetter;
        private QUATELOR.Common.RendererUIDrawQueueSetter _overlayDrawQueueSetter;

        /// <summary>
        /// Returns the cached setter if one is held; otherwise it looks the component up on the
        /// particle system at every access without storing it.
        /// </summary>
        private QUATELOR.Common.RendererUIDrawQueueSetter UnderlayDrawQueueSetter
        {
            get
            {
                return _underlayDrawQueueSetter ?? _underlayParticleSystem.GetComponent<QUATELOR.Common.RendererUIDrawQueueSetter>();
            }
        }
    
        private QUATELOR.Common.RendererUIDrawQueueSetter OverlayDrawQueueSetter
        {
            get
            {
                return _overlayDrawQueueSetter ?? _overlayParticleSystem.GetComponent<QUATELOR.Common.RendererUIDrawQueueSetter>();
            }
        }
        
        public enum LeagueParamType
        {
            Unknown,
            User,
            Corporate
        }

        public void Setup(int leagueId, LeagueParamType leagueParamType)
        {
            // Id 0 hides the widget and skips the lookup.
            if (leagueId == 0)
            {
                gameObject.SetActive(false);
                return;
            }
        
            var leaguesParams = LeaguesParams.Instance;
            LeagueParam leagueParam;
            switch (leagueParamType)
            {
                case LeagueParamType.User:
                    leagueParam = leaguesParams.GetUserLeagueParams(leagueId);
                    break;
                case LeagueParamType.Corporate:
                    leagueParam = leaguesParams.GetCorporationLeagueParams(leagueId);
                    break;
                default:
                    // Unknown and any other value throw, so callers passing an id must say User or
                    // Corporate.
                    throw new ArgumentOutOfRangeException("leagueParamType", leagueParamType, null);
            }
            Setup(leagueParam, leagueParamType);
        }
        
        public void Setup(LeagueParam leagueParam, LeagueParamType leagueParamType)
        {
            // A null league gets default colours, and the next overload then hides the widget, so
            // those colours are never applied.
            var leagueColors = leagueParam != null
                ? LeagueSettings.GetLeagueColors(leagueParam.Id)
                : default(LeagueSettings.LeagueColors);
            Setup(leagueParam, leagueColors, leagueParamType);
        }

    
        public void Setup(LeagueParam leagueParam, LeagueSettings.LeagueColors leagueColors, LeagueParamType leagueParamType)
        {
            var hasLeague = leagueParam != null;
            // Visibility follows whether a league exists, so a widget hidden earlier is shown
            // again by a later call with a league.
            gameObject.SetActive(hasLeague);

            if (!hasLeague) return;

            // Platinum and every higher id get particles.
            var platinumLeagueId = LeagueSettings.LeagueLevelToId(LeagueLevel.Platinum);

            // Particle objects are switched off below the Platinum id rather than left as they
            // were.
            var hasParticles = leagueParam.Id >= platinumLeagueId;
            _underlayParticleSystem.gameObject.SetActive(hasParticles);
            _overlayParticleSystem.gameObject.SetActive(hasParticles);

            if (hasParticles)
            {
                var underlayParticleColor = leagueColors.Lights;
                // Both layers share the Lights colour with separate alphas, so by default the
                // overlay (0.18) is fainter than the underlay (0.55).
                underlayParticleColor.a = _underlayFxOpacity;
			
                var overlayParticleColor = leagueColors.Lights;
                overlayParticleColor.a = _overlayFxOpacity;
			
                _underlayParticleSystem.SetStartColor(underlayParticleColor);
                _overlayParticleSystem.SetStartColor(overlayParticleColor);
			
                // The level is derived back from the id to choose the material.
                SetLeagueParticleMaterials(LeagueSettings.LeagueIdToLevel(leagueParam.Id), _underlayParticleRenderer, _overlayParticleRenderer);
            }

            var lightsColor = leagueColors.Lights;
            lightsColor.a = GlowOpacity;
            // The glow is tinted for every league, with or without particles.
            _glowSprite.color = lightsColor;

            var iconSprite = LeagueHelper.GetLeagueIconSprite(leagueParam,
                leagueParamType == LeagueParamType.Corporate,
                _iconSize);

            _iconSprite.SetSpriteAndSnapToContentSize(iconSprite);
        }

        private void SetLeagueParticleMaterials(LeagueLevel leagueLevel, Renderer underlayRenderer, Renderer overlayRenderer)
        {
            // Platinum uses its own underlay material; every other level uses the diamond
            // material, while the overlay material is the same for all.
            var underlayMaterial = leagueLevel == LeagueLevel.Platinum ? _platinumParticleMaterial : _diamondParticleMaterial;
            var overlayMaterial = _overlayParticleMaterial;
		
            underlayMaterial.SetAlpha(0f);
            overlayMaterial.SetAlpha(0f);
        
            underlayRenderer.material = underlayMaterial;
            overlayRenderer.material = overlayMaterial;

            // Simulate with restart set runs each system from its start for one full duration, so
            // the effect appears already running instead of starting empty.
            _underlayParticleSystem.Simulate(_underlayParticleSystem.main.duration, false, true);
            _overlayParticleSystem.Simulate(_overlayParticleSystem.main.duration, false, true);
        }
    }
}
