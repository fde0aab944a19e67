/*
 * Resolves a trail target lazily by calling a function and keeps the result for later reads.
 */
using System;
using UnityEngine;

namespace QUATELOR.TrailEffects
{
    public class TransformFuncTarget : ITarget
    {
        private Func<Transform> _func;
        private Transform _cached;

        public TransformFuncTarget(Func<Transform> func)
        {
            _func = func;
        }

        public Transform TransformTo
        {
            get
            {
                // Unity's == treats a destroyed object as null, so a destroyed cached transform
                // makes the function run again; a null result is not kept and is retried on each
                // read.
                if (_cached != null)
                {
                    return _cached;
                }

                if (_func != null)
                {
                    _cached = _func.Invoke();
                }
                return _cached;
            }
        }
    }
}
