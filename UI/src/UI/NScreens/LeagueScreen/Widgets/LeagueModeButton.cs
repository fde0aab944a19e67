/*
 * Toggles two labels by league mode and raises Clicked when the object receives Unity's OnClick
 * message. Each label is shown when the other mode is the current one.
 */
using System;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueModeButton : MonoBehaviour
    {
        public event Action Clicked = () => { };

        [SerializeField] private GameObject _playersTopLabel;
        [SerializeField] private GameObject _corporationsTopLabel;

        public void SetMode(LeagueType mode)
        {
            _playersTopLabel.SetActive(mode == LeagueType.Corporations);
            _corporationsTopLabel.SetActive(mode == LeagueType.Players);
        }

        /// <summary>
        /// Private and unreferenced here, so it is reached only through message dispatch by name.
        /// </summary>
        private void OnClick()
        {
            Clicked();
        }
    }
}
