/*
 * Plays the league change popup as a chain of callbacks. Show stores the model, shows the blurred
 * background and sets up the labels and chests. ShowMarkCoroutine then tweens the colors and shows
 * the league mark, either playing a transition from the previous league or holding the new one for
 * _showFirstLeagueTime. After that the detail animation plays: the end of its header step starts
 * chest collection, collected chests start the hide animation, and the end of hiding calls Hide
 * and raises SequenceCompleted. Each handler is removed before it is added, so repeating a step
 * never attaches it twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QUATELOR;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Leagues;
using UI.NStandalones;
using UnityEngine;
using QUATELOR.Localization;
using UI.NScreens.LeagueScreen;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens
{
   public class LeagueChangePopup : MonoBehaviour
    {
        public event Action SequenceCompleted = () => { };

        [SerializeField] GameObject _content;

        [SerializeField] UILabel _headerLabel;
        [SerializeField] UILabel _headerBackgroundLabel;
        [SerializeField] UILabel _descriptionLabel;
        [SerializeField] UILabel _chestLabel;

        [SerializeField] UIWidget _grid;
        [SerializeField] UIWidget _divider;
        [SerializeField] UIWidget _verticalLights;
        [SerializeField] LeagueMarkTexture _markTexture;

        [SerializeField] LeagueChangeAnimatorListener _animatorListener;

        [SerializeField] BlurBGStandaloneWidget _background;
        [SerializeField] UIEventTrigger _backgroundButton;
        [SerializeField] LeagueChangePopupReward _reward;

        [SerializeField] Animator _animator;

        /// <summary>
        /// Seconds the new league mark stays on its own before the detail animation, used only when
        /// no transition is played.
        /// </summary>
        [SerializeField] float _showFirstLeagueTime;
        /// <summary>
        /// Duration of the light, ring, grid and divider color tweens.
        /// </summary>
        [SerializeField] float _colorTransitionTime;

        [SerializeField] Color _backgroundTint;

        [SerializeField] List<UIWidget> _lightAndRings;

        private const string UsersLeagueDescriptionKey = "leaguechanged_popup_text_user_{0}";
        private const string CorpsLeagueDescriptionKey = "leaguechanged_popup_text_corp_{0}";
        private const string ChestDescriptionTemplateKey = "leaguechanged_popup_chest";
        private const string ChestNameTemplateKey = "league_chest_{0}";
        private const string NewChestsTemplateKey = "leaguechanged_popup_new_chests";

        private const string ShowMarkAnimatorState = "ShowLeagueMark";
        private const string ShowDetailAnimatorState = "ShowRewardInfo";
        private const string HideMarkAnimatorState = "HideLeagueMark";

        private LeagueChangePopupModel _model;

        public void Show(LeagueChangePopupModel model)
        {
            _model = model;
            _content.SetActive(true);

            _background.Show(new BlurBgStandaloneWidgetParams(true, _backgroundTint));

            Setup();
        }

        public void Hide()
        {
            // Stops a pending ShowMarkCoroutine wait, so the sequence cannot resume after the
            // popup is hidden.
            StopAllCoroutines();

            // Detaches the animator-listener and mark-texture handlers the sequence may have
            // attached, so a later Show starts without stale subscriptions.
            _animatorListener.ShowRewardHeaderCompleted -= OnShowRewardInfoCompleted;
            _animatorListener.HideCompleted -= OnHideCompleted;

            _markTexture.Dispose();
            _markTexture.LeagueTransitionCompleted -= OnLeagueTransitionCompleted;
            _background.Hide();
            _content.SetActive(false);
        }

        private void Setup()
        {
            SetupLabels();
            _reward.SetupChests(_model);
            StartCoroutine(ShowMarkCoroutine());
        }

        private void StartColorTransition()
        {
            // Without a transition every widget starts at the new league's colors, so the tweens
            // below change nothing visible; with one, they start from the previous league's
            // colors.
            Color newLightColor = LeagueSettings.Colors.Lights[_model.NewLevel];
            Color lightColor = newLightColor;
            Color newGridColor = LeagueSettings.Colors.Grid[_model.NewLevel];
            Color gridColor = newGridColor;
            Color newTextColor = LeagueSettings.Colors.Text[_model.NewLevel];
            Color textColor = newTextColor;

            if(_model.AnimateTransition)
            {
                lightColor = LeagueSettings.Colors.Lights[_model.PrevLevel.Value];
                gridColor = LeagueSettings.Colors.Grid[_model.PrevLevel.Value];
                textColor = LeagueSettings.Colors.Text[_model.PrevLevel.Value];
            }

            foreach(UIWidget item in _lightAndRings)
            {
                TweenWidgetColor(item, lightColor, newLightColor, _colorTransitionTime);
            }

            TweenWidgetColor(_grid, gridColor, newGridColor, _colorTransitionTime);
            // The divider follows the text colors rather than the light colors.
            TweenWidgetColor(_divider, textColor, newTextColor, _colorTransitionTime);
            // The vertical lights take the new color at once, because run set to false skips the
            // tween.
            TweenWidgetColor(_verticalLights, newLightColor, newLightColor, 0f, false);
        }

        private IEnumerator ShowMarkCoroutine()
        {
            StartColorTransition();

            // Restarts the mark animation from its beginning on the default layer.
            _animator.Play(ShowMarkAnimatorState, -1, 0);

            if(_model.AnimateTransition)
            {
                // In this branch completion comes through the mark texture's
                // LeagueTransitionCompleted event rather than from this coroutine.
                _markTexture.LeagueTransitionCompleted -= OnLeagueTransitionCompleted;
                _markTexture.LeagueTransitionCompleted += OnLeagueTransitionCompleted;

                _markTexture.Setup(_model.PrevLevel.Value);
                _markTexture.PlayTransition(_model.PrevLevel.Value);
            }
            else
            {
                _markTexture.Setup(_model.NewLevel);
                // Without a transition the coroutine waits and then calls the completion handler
                // itself, passing the new level.
                yield return new WaitForSeconds(_showFirstLeagueTime);
                OnLeagueTransitionCompleted((int)_model.NewLevel);
            }
        }

        private void OnLeagueTransitionCompleted(int targetLeague)
        {
            SubscribeToShowInfoCompleted();
            _animator.Play(ShowDetailAnimatorState, -1, 0f);   
        }

        private void SubscribeToShowInfoCompleted()
        {
            // Chest collection starts when the header step of the detail animation ends. Both
            // events are cleared first, so the handler is attached only once.
            _animatorListener.ShowRewardHeaderCompleted -= OnShowRewardInfoCompleted;
            _animatorListener.ShowRewardInfoCompleted -= OnShowRewardInfoCompleted;

            _animatorListener.ShowRewardHeaderCompleted += OnShowRewardInfoCompleted;
        }

        private void OnShowRewardInfoCompleted()
        {
            // Once the reward widget raises ChestsCollected, OnChestsCollected starts the hide
            // animation.
            _reward.ChestsCollected -= OnChestsCollected;
            _reward.ChestsCollected += OnChestsCollected;

            _reward.CollectChests();
        }

        private void OnChestsCollected()
        {
            _animatorListener.HideCompleted -= OnHideCompleted;
            _animatorListener.HideCompleted += OnHideCompleted;
            _animator.Play(HideMarkAnimatorState, -1, 0f);
        }

        private void OnHideCompleted()
        {
            // Hide runs before SequenceCompleted, so listeners see the popup already closed.
            Hide();
            SequenceCompleted();
        }

        private void SetupLabels()
        {
            Color topGradientColor = LeagueSettings.Colors.TextTopGradient[_model.NewLevel];
            Color mainColor = LeagueSettings.Colors.Text[_model.NewLevel];

            _headerLabel.color = topGradientColor;
            _headerLabel.gradientTop = topGradientColor;
            _headerLabel.gradientBottom = mainColor;

            _headerBackgroundLabel.color = topGradientColor;
            _headerBackgroundLabel.gradientTop = topGradientColor;
            _headerBackgroundLabel.gradientBottom = mainColor;

            _descriptionLabel.color = mainColor;
            _chestLabel.color = mainColor;

            var leagueTypeKey = _model.LeagueType == LeagueType.Players ? UsersLeagueDescriptionKey : CorpsLeagueDescriptionKey;
            // The key is built from the new level's enum name and lower-cased before lookup.
            string leagueDescriptionKey = string.Format(leagueTypeKey, _model.NewLevel).ToLower();
            _descriptionLabel.text = NLocaleSystem.GetString(leagueDescriptionKey);

            SetupChestLabel();
        }

        private void SetupChestLabel()
        {
            // The chest label is shown only when at least one chest is awarded.
            _chestLabel.gameObject.SetActive(_model.ChestInfos.Count > 0);
            string fullChestDescription;
            // Several chests share one generic text. A single chest is named in the template,
            // using the chest name for the new level.
            if(_model.ChestInfos.Count > 1)
            {
                fullChestDescription = NLocaleSystem.GetString(NewChestsTemplateKey);
            }
            else
            {
                string chestTemplateDescription = NLocaleSystem.GetString(ChestDescriptionTemplateKey);
                string chestName = NLocaleSystem.GetString(string.Format(ChestNameTemplateKey, _model.NewLevel).ToLower());
                fullChestDescription = string.Format(chestTemplateDescription, chestName);
            }
            // The final text is always upper-cased, whatever the localized string's case.
            _chestLabel.text = fullChestDescription.ToUpperInvariant();
        }

        private void TweenWidgetColor(UIWidget target, Color from, Color to, float time, bool run = true)
        {
            // Both colors keep the widget's current alpha, so only the color changes and any
            // transparency set on the widget is preserved.
            float alpha = target.color.a;
            Color newFrom = from;
            newFrom.a = alpha;

            Color newTo = to;
            newTo.a = alpha;

            // The start color is applied at once, so with run set to false the widget simply takes
            // the from color.
            target.color = newFrom;

            if(run)
            {
                TweenColor.Begin(target.gameObject, time, newTo);
            }
        }
    }
}
