/*
 * Grow-on-demand pool of instances of one prefab, each tracked through the InUse flag of its
 * PoolObjectBehaviour. Init fixes the release mode once and requires the prefab to carry that
 * component. Pop reuses the first unused entry in list order or creates a new one. Push marks the
 * object unused and parks it: SwitchParentOnRelease reparents it under the pool at local origin,
 * while MoveOnRelease keeps its parent and moves it to a far offset. Enumeration yields every
 * entry, used or not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Utilities.GameObject;
using Game.GlobalMode.Visual.Batch;
using UnityEngine;

namespace Game.GlobalMode.Objects.Pools
{
    public class ObjectsPool : MonoBehaviour, IEnumerable
    {
        public enum Type
        {
            SwitchParentOnRelease,
            MoveOnRelease
        }

        public GameObject Prefab;

        /// <summary>
        /// Counts only instances made by InstantiateOneMore; CreateInitial compares it with the
        /// requested size, so entries serialized into _pool don't count.
        /// </summary>
        private int _objectsCount;
        private Type _type;

        [SerializeField]
        private List<PoolObjectBehaviour> _pool = new List<PoolObjectBehaviour>();

        private bool _inited;

        /// <summary>
        /// Only the first call takes effect, so the first caller's Type sticks for the pool's
        /// lifetime.
        /// </summary>
        public void Init(Type type)
        {
            if (_inited)
            {
                return;
            }

            _type = type;

            if (Prefab.GetComponent<PoolObjectBehaviour>() == null)
            {
                throw new Exception("No pool object behaviour on pool object prefab");
            }

            _inited = true;
        }

        
        /// <summary>
        /// Creates objects until the created count reaches initialSize, yielding after every second
        /// one. Example: 60 from empty gives 60 objects and 30 yields; a second call with 60
        /// creates nothing.
        /// </summary>
        public IEnumerator CreateInitial(int initialSize, Transform newParent)
        {
            int poolablesCreatedInCurrentFrame = 0;

            while (_objectsCount < initialSize)
            {
                poolablesCreatedInCurrentFrame++;
                PushNew(newParent);
                
                if (poolablesCreatedInCurrentFrame % 2 == 0)
                    yield return 0;
            }
        }

        /// <summary>
        /// Matches the given behaviour by reference and returns null when it isn't in this pool or
        /// is already in use. In MoveOnRelease mode the object keeps its current parent.
        /// </summary>
        public GameObject PopSpecific(Transform newParent, PoolObjectBehaviour behaviour)
        {
            foreach (var poolObject in _pool)
            {
                if (behaviour == poolObject && !poolObject.InUse)
                {
                    if (_type == Type.SwitchParentOnRelease)
                    {
                        behaviour.transform.parent = newParent;
                    }

                    behaviour.InUse = true;
                    
                    
                    return poolObject.gameObject;
                }
            }

            return null;
        }
        
        /// <summary>
        /// A reused object is reparented only in SwitchParentOnRelease mode; in MoveOnRelease mode
        /// it stays under the parent it had and only a newly created one gets newParent.
        /// </summary>
        public GameObject Pop(Transform newParent)
        {
            PoolObjectBehaviour poolObject = GetOrCreateFirstUnused(newParent);

            if (_type == Type.SwitchParentOnRelease)
            {
                poolObject.transform.parent = newParent;
            }

            poolObject.InUse = true;

            if (poolObject == null || poolObject.gameObject == null)
                return null;

            return poolObject.gameObject;
        }

        /// <summary>
        /// Linear scan in list order; a new instance is added only when every entry is in use.
        /// </summary>
        private PoolObjectBehaviour GetOrCreateFirstUnused(Transform newParent)
        {
            foreach (var poolObject in _pool)
            {
                if (!poolObject.InUse)
                {
                    return poolObject;
                }
            }

            var addMorePoolObject = InstantiateOneMore();

            addMorePoolObject.transform.SetParent(newParent);
            // Scale is reset after SetParent so the object keeps unit local scale under any
            // container.
            addMorePoolObject.transform.localScale = Vector3.one;

            return addMorePoolObject;
        }

        /// <summary>
        /// Creates one instance and parks it at once, so pre-filled objects start unused.
        /// </summary>
        public void PushNew(Transform newParent)
        {
            PoolObjectBehaviour behaviour = InstantiateOneMore();

            behaviour.transform.SetParent(newParent);
            behaviour.transform.localScale = Vector3.one;

            Push(behaviour.gameObject, behaviour);
        }


        /// <summary>
        /// Throws when the object lacks PoolObjectBehaviour.
        /// </summary>
        public void Push(GameObject go)
        {
            var poolObject = go.GetComponent<PoolObjectBehaviour>();
            if (poolObject == null)
            {
                throw new Exception("No pool object behaviour on pool object to release");
            }

            Push(go, poolObject);
        }

        private void Push(GameObject targetGameObject, PoolObjectBehaviour poolObject)
        {
            if (_type == Type.SwitchParentOnRelease)
            {
                targetGameObject.transform.parent = transform;
            }

            // The offset is a local position, so in MoveOnRelease mode it is measured from
            // whatever parent the object has.
            targetGameObject.transform.localPosition = _type == Type.MoveOnRelease
                ? new Vector3(100000f, 100000f, -100000f)
                : Vector3.zero;

            // Batched objects are taken out of their batch when returned; objects without
            // BatchDescription skip this step.
            var batchDescription = targetGameObject.GetComponent<BatchDescription>();
            if (batchDescription != null)
            {
                batchDescription.RemoveFromBatch();
            }

            poolObject.InUse = false;
        }

        /// <summary>
        /// Entries already unused are skipped, so idle objects are not moved or un-batched again.
        /// </summary>
        public void ReleaseAll()
        {
            foreach (var poolObject in _pool)
            {
                if (!poolObject.InUse)
                {
                    continue;
                }

                Push(poolObject.gameObject);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _pool.GetEnumerator();
        }

        private PoolObjectBehaviour InstantiateOneMore()
        {
            // Init has checked the prefab for PoolObjectBehaviour, so the lookup below finds it on
            // each copy.
            GameObject instance = GameObjectUtilities.Instantiate(Prefab);
            PoolObjectBehaviour behaviour = instance.GetComponent<PoolObjectBehaviour>();
            behaviour.InUse = false;
            _pool.Add(behaviour);
            _objectsCount++;
            return behaviour;
        }
    }
}
