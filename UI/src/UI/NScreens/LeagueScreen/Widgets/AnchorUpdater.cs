/*
 * Each frame, after all Update calls, asks the assigned top-entities widget to update its anchors,
 * then raises AnchorsUpdated even when no widget is assigned.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class AnchorUpdater : MonoBehaviour
    {
        [SerializeField] private LeagueTopEntitiesWidget _widget;

        public event Action AnchorsUpdated = () => { };

        private void LateUpdate()
        {
            if (_widget != null)
            {
                _widget.UpdateAnchors();
            }

            AnchorsUpdated();
        }
    }
}
