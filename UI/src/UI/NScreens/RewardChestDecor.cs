/*
 * Tints the reward chest decoration with the league's background gradient colour. The rings keep
 * that colour's own alpha, and the glow uses the same RGB with _glowAlpha.
 */
using System.Collections.Generic;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens
{
    public class RewardChestDecor : MonoBehaviour
    {
        [SerializeField]
        private List<UISprite> _rings;

        [SerializeField]
        private UISprite _glowSprite;

        [SerializeField]
        private float _glowAlpha;

        public void Setup(LeagueLevel leagueLevel)
        {
            Color decorColor = LeagueSettings.Colors.BackgroundGradient[leagueLevel];

            _rings.ForEach(s => s.color = decorColor);
            // Color is a struct, so changing alpha here does not affect the rings that were
            // already tinted.
            decorColor.a = _glowAlpha;
            _glowSprite.color = decorColor;
        }
    }
}
