/*
 * Runs the chat tab strip for the world, corporation and private chat modes. Start wires the three
 * tab buttons to raise TabButtonClicked with their mode. The owner then calls SwitchMode, which
 * slides the clipped tab panel onto the chosen button. UpdateCorporationStatus and
 * UpdatePrivateStatus show or hide the optional tabs and re-lay out the grids that hold them.
 */
using Core.Utilities.Extensions;
using System;
using System.Collections.Generic;
using UI.NStandalones;
using DG.Tweening;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    public class ChatTabContainer : MonoBehaviour
    {
        /// <summary>
        /// Raised with the mode of the clicked tab. It only reports the click, so moving the view
        /// is left to a later SwitchMode call.
        /// </summary>
        public event Action<ChatStandaloneWidget.ChatMode> TabButtonClicked;

        [SerializeField] private UIButton _worldTabButton;
        [SerializeField] private UIButton _corpTabButton;
        [SerializeField] private UIButton _privateTabButton;
        [SerializeField] private UISprite _corpTabSprite;
        [SerializeField] private UISprite _privateTabSprite;
        [SerializeField] private UIPanel _tabButtonsPanel;

        [SerializeField] private float _tabSwitchDuration;
        [SerializeField] private Ease _tabSwitchEaseType;

        /// <summary>
        /// Grids that lay out the tab buttons and sprites; they are repositioned whenever an
        /// optional tab is shown or hidden.
        /// </summary>
        [SerializeField] private List<UIGrid> _tabGrids;

        public void UpdateCorporationStatus(bool inCorporation)
        {
            _corpTabButton.gameObject.SetActive(inCorporation);
            _corpTabSprite.gameObject.SetActive(inCorporation);

            // Reposition runs after the SetActive calls so the grids lay out again with the
            // changed set of tabs.
            _tabGrids.ForEach(grid => { grid.Reposition(); });
        }

        public void UpdatePrivateStatus(bool hasPrivateChat)
        {
            _privateTabButton.gameObject.SetActive(hasPrivateChat);
            _privateTabSprite.gameObject.SetActive(hasPrivateChat);

            _tabGrids.ForEach(grid => { grid.Reposition(); });
        }

        public void SwitchMode(ChatStandaloneWidget.ChatMode newMode)
        {
            // Modes not listed here leave the panel where it is.
            switch (newMode)
            {
                case ChatStandaloneWidget.ChatMode.World:
                    RetargetTabPanel(_worldTabButton);
                    break;
                case ChatStandaloneWidget.ChatMode.Corporation:
                    RetargetTabPanel(_corpTabButton);
                    break;
                case ChatStandaloneWidget.ChatMode.Private:
                    RetargetTabPanel(_privateTabButton);
                    break;
            }
        }

        private void RetargetTabPanel(UIButton targetButton)
        {
            // Tweens the panel's clip offset from its current value to the target button's local x
            // and y, so the visible window of the strip slides onto that button.
            // SetAutoKill(false) keeps the finished tween alive, and each call starts a new tween.
            DOTween
                .To(() => _tabButtonsPanel.clipOffset,
                    (offset) => { _tabButtonsPanel.clipOffset = offset; },
                    (Vector2)targetButton.transform.localPosition,
                    _tabSwitchDuration)
                .SetEase(_tabSwitchEaseType)
                .SetAutoKill(false);
        }

        private void OnWorldButtonClick()
        {
            TabButtonClicked(ChatStandaloneWidget.ChatMode.World);
        }

        private void OnCorpButtonClick()
        {
            TabButtonClicked(ChatStandaloneWidget.ChatMode.Corporation);
        }

        private void OnPrivateButtonClick()
        {
            TabButtonClicked(ChatStandaloneWidget.ChatMode.Private);
        }

        void Start()
        {
            // AddIfNotPresent skips a handler already on the list, so each click raises the event
            // once.
            _worldTabButton.onClick.AddIfNotPresent(OnWorldButtonClick);
            _privateTabButton.onClick.AddIfNotPresent(OnPrivateButtonClick);
            _corpTabButton.onClick.AddIfNotPresent(OnCorpButtonClick);
        }
    }
}
