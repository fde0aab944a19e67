/*
 * Shows a button carrying the current user's avatar or corporation flag and slides it into place.
 * Setup decides visibility: always for player leagues, and for other types only while the user
 * belongs to a corporation. A hidden button skips icon setup and animation and ignores clicks. A
 * shown button sets up its icon for the league type, and its content slides from a downward offset
 * to its resting position.
 */
using System;
using DG.Tweening;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class FindMyPositionButton : MonoBehaviour
    {
        private static readonly Vector3 ShowOffset = new Vector3(0f, -100f, 0f);
        private static readonly float MoveDuration = 0.5f;
        private static readonly Ease ShowEaseType = Ease.OutExpo;

        [SerializeField] private UIWidget _content;
        [SerializeField] private LeagueEntityIconWidget _myLeagueEntity;

        public event Action Clicked = () => { };

        private Tweener _positionTweener;
        private Tweener _alphaTweener;

        /// <summary>
        /// Set by Setup and checked on click, so clicks before a visible Setup do nothing.
        /// </summary>
        private bool _visible;

        public void Setup(LeagueType type)
        {
            _visible = IsVisble(type);

            _content.gameObject.SetActive(_visible);
            if (!_visible)
            {
                return;
            }

            _myLeagueEntity.Setup(type);

            StartShowTween();
        }

        public void OnButtonClick()
        {
            if (_visible)
            {
                Clicked();
            }
        }

        private bool IsVisble(LeagueType mode)
        {
            if (mode == LeagueType.Player)
            {
                return true;
            }

            return GameClient.Instance.User.Corporations.InCorporation;
        }

        private void StartShowTween()
        {
            StartPositionTween();
        }

        private void StartPositionTween()
        {
            if (_positionTweener != null)
            {
                // Kill(true) completes the previous tween first, so a repeated Setup jumps the old
                // slide to its end before restarting from the offset.
                _positionTweener.Kill(true);
                _positionTweener = null;
            }

            _content.transform.localPosition = ShowOffset;

            _positionTweener = DOTween.To(() => _content.transform.localPosition,
                    x => { _content.transform.localPosition = x; },
                    Vector3.zero, MoveDuration).SetEase(ShowEaseType).SetAutoKill();
        }

        private void StartAlphaTween()
        {
            if (_alphaTweener != null)
            {
                _alphaTweener.Kill(true);
                _alphaTweener = null;
            }

            _content.alpha = 0f;

            _alphaTweener = DOTween.ToAlpha(() => _content.color, x => { _content.color = x; }, 1f, MoveDuration)
                .SetEase(Ease.Linear).SetAutoKill();
        }
    }
}
