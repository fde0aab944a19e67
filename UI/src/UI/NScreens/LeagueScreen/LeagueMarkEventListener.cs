/*
 * Relays an int from an animation event, caught by method name, to C# subscribers of
 * LeagueTransitionCompleted.
 */
using System;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueMarkEventListener : MonoBehaviour
    {
        public event Action<int> LeagueTransitionCompleted = league => { };

        public void OnLeagueTransitionCompleted(int targetLeague)
        {
            LeagueTransitionCompleted(targetLeague);
        }
    }
}
