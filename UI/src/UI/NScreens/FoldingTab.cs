/*
 * FoldingTabBase is a boolean toggle that reports its tween progress through TweenUpdated.
 * FoldingTabHeader relays each such update to its UITable by setting repositionNow, so the table
 * lays itself out again while tabs fold. Refresh applies every toggle's current value instantly
 * and then repositions the table at once. Toggles listed in the inspector are subscribed in Start,
 * and those added later are subscribed through AddToggle.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


namespace UI.NScreens
{
    public abstract class FoldingTabBase : MonoBehaviour
    {
        /// <summary>
        /// The empty default handler lets OnTweenUpdated raise the event with no null check.
        /// </summary>
        public event Action TweenUpdated = () => { };
        public virtual bool Value { get; set; }

        public abstract void SetValue(bool value, bool instant = true);

        protected void OnTweenUpdated()
        {
            TweenUpdated();
        }
    }

    public class FoldingTabHeader : MonoBehaviour
    {
        #region Private members

        [SerializeField] private UITable                 _table;
        [SerializeField] private List<FoldingTabBase> _toggles;

        #endregion

        #region Public methods

        [ContextMenu("Refresh")]
        public void Refresh()
        {
            // Turn all toggles into current state
            foreach (var t in _toggles)
            {
                // SetValue defaults to instant, so no tween runs and the table is repositioned
                // directly below.
                t.SetValue(t.Value);
            }

            _table.Reposition();
        }

        public void AddToggle(FoldingTabBase toggle)
        {
            _toggles.Add(toggle);
            toggle.TweenUpdated += OnToggleTweenUpdated;
        }

        #endregion

        #region Unity

        private void OnToggleTweenUpdated()
        {
            _table.repositionNow = true;
        }

        private void Start()
        {
            foreach (var toggle in _toggles)
            {
                toggle.TweenUpdated += OnToggleTweenUpdated;
            }
        }

        #endregion
    }
}
