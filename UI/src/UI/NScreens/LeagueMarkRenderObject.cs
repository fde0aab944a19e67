/*
 * Drives a league mark's Animator, playing either a steady state or a transition clip chosen by
 * league level, and forwards the listener's completion event as this object's own event. The two
 * tables map each level to an Animator state name, and both public methods look the name up and
 * play it at once. Start can apply a configured default level and hooks up the listener.
 */
using System;
using System.Collections.Generic;
using UI.NScreens.LeagueScreen;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens
{
    public class LeagueMarkRenderObject : BaseRenderObject
    {
        /// <summary>
        /// Starts with an empty handler so invoking it never needs a null check.
        /// </summary>
        public event Action<int> LeagueTransitionCompleted = league => { };

        [SerializeField] private Animator _leagueMarkAnimator;
        [SerializeField] private LeagueMarkEventListener _markListener;
        [SerializeField] private LeagueLevel _defaultLevel;
        [SerializeField] private bool _useDefaultLevel;

        /// <summary>
        /// Steady-state names per level; Blue and Bronze share the same state, so both show the
        /// same mark.
        /// </summary>
        private readonly Dictionary<LeagueLevel, string> _levelStates = new Dictionary<LeagueLevel, string>
        {
            {LeagueLevel.Blue, "League1"},
            {LeagueLevel.Bronze, "League1"},
            {LeagueLevel.Silver, "League2"},
            {LeagueLevel.Gold, "League3"},
            {LeagueLevel.Platinum, "League4"},
            {LeagueLevel.Diamond, "League5"},
        };

        /// <summary>
        /// Transition clip per level, as looked up by PlayTransition.
        /// </summary>
        private readonly Dictionary<LeagueLevel, string> _transitionStates = new Dictionary<LeagueLevel, string>
        {
            {LeagueLevel.Bronze, "League1to2"},
            {LeagueLevel.Silver, "League2to3"},
            {LeagueLevel.Gold, "League3to4"},
            {LeagueLevel.Platinum, "League4to5"},
            {LeagueLevel.Diamond, "League5"},
        };

        public void Setup(LeagueLevel leagueLevel)
        {
            // The Dictionary indexer throws KeyNotFoundException for a level with no entry.
            var state = _levelStates[leagueLevel];
            _leagueMarkAnimator.Play(state);
        }

        public void PlayTransition(LeagueLevel leagueLevel)
        {
            var state = _transitionStates[leagueLevel];
            _leagueMarkAnimator.Play(state);
        }

        private void Start()
        {
            if (_useDefaultLevel)
            {
                Setup(_defaultLevel);
            }

            if (_markListener != null)
            {
                // The event is read at invocation time, so handlers subscribed to this object's
                // event after Start are also forwarded.
                _markListener.LeagueTransitionCompleted += league => LeagueTransitionCompleted(league);
            }
        }

        /// <summary>
        /// Disabling this object destroys it, so a render object never outlives its own
        /// deactivation.
        /// </summary>
        private void OnDisable()
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
