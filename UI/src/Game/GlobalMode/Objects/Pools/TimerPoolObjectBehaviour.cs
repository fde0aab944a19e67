/*
 * Pooled object that adds up elapsed frame time in FixedUpdate while its State is not Released,
 * compared with a five-second limit.
 */
using UnityEngine;

namespace Game.GlobalMode.Objects.Pools
{
    public class TimerPoolObjectBehaviour : PoolObjectBehaviour
    {
        private float _time;
        private float _inUseTime = 5;
        

        void FixedUpdate()
        {
            if (State == PoolObjectBehaviourState.Released)
                return;

            _time += Time.deltaTime;
            if (_time > _inUseTime)
                return;
        }
    }
}
