using System;
using UnityEngine;

namespace Client.Base.Utils
{
    /// <summary>
    /// A coroutine wait that lasts while the predicate holds.
    /// </summary>
    public class PredicateAsyncAwaiter : CustomYieldInstruction
    {
        private readonly Func<bool> _waitWhile;

        public PredicateAsyncAwaiter(Func<bool> waitWhile)
        {
            _waitWhile = waitWhile;
        }

        public override bool keepWaiting
        {
            get { return _waitWhile != null && _waitWhile(); }
        }
    }
}
