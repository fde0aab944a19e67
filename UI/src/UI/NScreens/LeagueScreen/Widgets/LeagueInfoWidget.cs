/*
 * Shows a league's name, required power, colors, header labels and mark image, filled from
 * LeagueInfoViewModel on activation. Setup stores the render pool and reactivates the widget with
 * new parameters. The mark itself is set up only by Show, and that runs at once if the widget is
 * active in the hierarchy or waits for OnEnable. Deactivation disposes the mark texture.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using UI.Helpers;
using UnityEngine;
using System.Collections.Generic;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueInfoWidget : ViewBase<LeagueInfoViewModel, LeagueInfoWidgetParams>
    {
        [SerializeField] private UILabel _leagueLevelLabel;
        [SerializeField] private QUATELORLabelLocale _leagueNameLabel;
        [SerializeField] private UILabel _requiredPowerLabel;

        [SerializeField] private QUATELORLabelLocale _leagueHeaderLocale;

        [SerializeField] private UISprite _frameSprite;
        [SerializeField] private UISprite _gradientSprite;

        [SerializeField] private UILabel _topLeaguesLabel;
        [SerializeField] private UILabel _bottomLeaguesLabel;

        [SerializeField] private LeagueMarkTexture _markTexture;

        [SerializeField] private List<UIWidget> _decorSprites;

        private bool _showOnEnable;
        private LeagueRenderObjectsPool _renderPool;

        public void Setup(LeagueParam leagueInfo, LeagueType type, LeagueRenderObjectsPool renderPool, bool isMyLeague = false)
        {
            // A null league leaves the widget as it was.
            if (leagueInfo == null)
            {
                return;
            }

            // Stored before activation so a later Show uses the current pool.
            _renderPool = renderPool;

            if (!IsInitialized)
            {
                Initialize();
            }

            if (IsActive)
            {
                // Reactivating re-runs OnActivated, and OnDeactivated disposes the old mark first.
                Deactivate(false);
            }

            Activate(new LeagueInfoWidgetParams(leagueInfo, type, isMyLeague), false);
        }

        public void Show()
        {
            if (gameObject.activeInHierarchy)
            {
                SetupRenderTexture();
            }
            else
            {
                // Deferred: OnEnable finishes the setup once the widget becomes active.
                _showOnEnable = true;
            }
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            _leagueNameLabel.Set(ViewModel.LevelNameKey);
            // Formatted power followed by "+", meaning that power or more.
            _requiredPowerLabel.text = CommonUIHelpers.PowerValueFormat(ViewModel.RequiredPower) + "+";

            // The header shows only for the user's own league.
            _leagueHeaderLocale.gameObject.SetActive(ViewParams.IsMyLeague);
            _leagueHeaderLocale.Id = ViewModel.HeaderTextKey;

            _topLeaguesLabel.text = ViewModel.TopLeaguesLabelText;
            _bottomLeaguesLabel.text = ViewModel.BottomLeaguesLabelText;

            _leagueLevelLabel.color = ViewModel.LevelColor;
            _frameSprite.gradientTop = ViewModel.FrameColor;
            _gradientSprite.color = ViewModel.GradientColor;
            _requiredPowerLabel.color = ViewModel.PowerColor;

            SetupMarkDecor();
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);
            _markTexture.Dispose();
        }

        private void SetupMarkDecor()
        {
            var decorColor = LeagueSettings.Colors.BackgroundGradient[ViewModel.LeagueLevel];

            foreach (var sprite in _decorSprites)
            {
                // Each sprite keeps its own opacity and takes only the gradient's RGB.
                var alpha = sprite.color.a;

                var color = decorColor;
                color.a = alpha;

                sprite.color = color;
            }
        }

        private void SetupRenderTexture()
        {
            // An already shown mark is disposed before setup; with a pool, Dispose affects only a
            // self-owned object.
            if (_markTexture.Active)
            {
                _markTexture.Dispose();
            }

            _markTexture.Setup(ViewModel.LeagueLevel, _renderPool);
        }

        private void OnEnable()
        {
            if (_showOnEnable)
            {
                _showOnEnable = false;
                SetupRenderTexture();
            }
        }
    }
}
