/*
 * Marker component for pooled objects. The InUse setter publishes SetInUse on every assignment,
 * even when the value is unchanged. The State setter publishes OnStateChanged only when the state
 * actually changes. ObjectsPool reads and writes only InUse, so State and InUse change
 * independently.
 */
using UnityEngine;

namespace Game.GlobalMode.Objects.Pools
{
    public class PoolObjectBehaviour : MonoBehaviour
    {
        public EventTrigger<PoolObjectBehaviour> OnStateChanged;
        public EventTrigger<bool> SetInUse = new EventTrigger<bool>();

        private bool _inUse;


        /// <summary>
        /// Starts as Released, so setting Released again publishes no event.
        /// </summary>
        private PoolObjectBehaviourState _state = PoolObjectBehaviourState.Released;

        public PoolObjectBehaviourState State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                {
                    return;
                }

                _state = value;
                OnStateChanged.Publish(this);
            }
        }

        public void Release()
        {
            State = PoolObjectBehaviourState.Released;
        }

        private void Update()
        {
            if (!InUse)
                return;
        }
        
        public bool InUse
        {
            get { return _inUse; }
            set
            {
                _inUse = value;
                SetInUse.Publish(_inUse);
            }
        }
    }
}
