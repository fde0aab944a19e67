/*
 * Relays three parameterless public methods, of the kind Animator animation events can call, into
 * C# events that LeagueChangePopup subscribes to. Each event starts with an empty handler, so
 * raising it with no subscribers does not throw.
 */
using System;
using UnityEngine;

namespace UI.NScreens
{
    public class LeagueChangeAnimatorListener : MonoBehaviour
    {
        public event Action ShowRewardHeaderCompleted = () => { };

        public event Action ShowRewardInfoCompleted = () => { };

        public event Action HideCompleted = () => { };

        public void OnShowRewardHeaderCompleted()
        {
            ShowRewardHeaderCompleted();
        }

        public void OnShowRewardInfoCompleted()
        {
            ShowRewardInfoCompleted();
        }

        public void OnHideCompleted()
        {
            HideCompleted();
        }
    }
}
