using System;
using QUATELOR.Widgets.WrapContent;
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// Stands in for a button the tutorial points at while the real one is not on screen yet (e.g. a card of a
    /// wrapped list). The tutorial highlights the substitute and gives it a callback; once the real button is shown,
    /// the owner reports it and the callback moves the tutorial over to it. Reset drops the callback.
    /// </summary>
    public class CommonTutorialSubstituteWidget : MonoBehaviour
    {
        private Action<GameObject> _onRealThingShown;

        /// <summary>
        /// The wrapped list the real button lives in.
        /// </summary>
        public NWrapContent WrapContent { get; private set; }

        public void Init(NWrapContent wrapContent)
        {
            WrapContent = wrapContent;
        }

        public void Setup(Action<GameObject> onRealThingShown)
        {
            _onRealThingShown = onRealThingShown;
        }

        public void OnRealThingShown(GameObject realThing)
        {
            if (realThing == null || _onRealThingShown == null)
            {
                return;
            }

            var callback = _onRealThingShown;
            _onRealThingShown = null;
            callback(realThing);
        }

        public void Reset()
        {
            _onRealThingShown = null;
        }
    }
}
