/*
 * Keeps pre-created member row objects under a parent object for reuse. FillUp destroys the
 * current set and makes PoolSize new rows, each told to hand itself back through
 * ReturnGameObjectToPool. TryGetFreeItem gives out the first pooled row, or makes a new one when
 * the pool is empty. A returned row is reparented, unanchored and pooled again while the list
 * holds at most PoolSize rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMembersScreenElementsPool : MonoBehaviour
    {
        [SerializeField]
        protected GameObject ParentGameObject;

        [SerializeField]
        protected int PoolSize;

        [SerializeField]
        protected GameObject PrefabObject;

        private List<GameObject> _gameObjectsPool = new List<GameObject>();

        public void FillUp()
        {
            // Clearing first keeps repeated FillUp calls from piling up rows.
            Clear();
            for (var i = 0; i < PoolSize; i++)
            {
                var row = NGUITools.AddChild(ParentGameObject, PrefabObject);
                var controller = row.GetComponent<IPoolableObject>();
                if (controller != null)
                {
                    controller.ReturnObjectAction = ReturnGameObjectToPool;
                }
                _gameObjectsPool.Add(row);
            }
        }

        public void Clear()
        {
            for (int t = 0; t < _gameObjectsPool.Count; t++)
            {
                var controller = _gameObjectsPool[t].GetComponent<IPoolableObject>();
                if (controller != null)
                {
                    // Detaches the return callback so the row no longer points back to this pool.
                    controller.ReturnObjectAction = null;
                }
                Destroy(_gameObjectsPool[t]);
            }

            _gameObjectsPool.Clear();

            // This also removes any other children still under the parent.
            NGUITools.DestroyChildren(ParentGameObject.transform);
        }

        public GameObject TryGetFreeItem()
        {
            // FirstOrDefault gives null on an empty list, and that makes a new row, which is not
            // added to the list.
            var freeItem = _gameObjectsPool.FirstOrDefault();
            if (freeItem == null)
            {
                var row = NGUITools.AddChild(ParentGameObject, PrefabObject);
                var controller = row.GetComponent<IPoolableObject>();
                if (controller != null)
                {
                    controller.ReturnObjectAction = ReturnGameObjectToPool;
                }
                return row;

            }
            else
            {
                _gameObjectsPool.RemoveAt(0);
                return freeItem;
            }
        }

        public void ReturnGameObjectToPool(GameObject GameObj)
        {
            // The `<=` test lets the list reach PoolSize + 1. With PoolSize 10, a row is accepted
            // while the count is anywhere from 0 to 10, so the list can hold 11.
            if (_gameObjectsPool.Count <= PoolSize)
            {
                GameObj.transform.parent = ParentGameObject.transform;

                var uiWidget = GameObj.GetComponent<UIWidget>();

                // Clears anchors left over from the row's last parent; the row must have a
                // UIWidget.
                uiWidget.SetAnchor((Transform)null);

                GameObj.transform.localPosition = Vector3.zero;

                _gameObjectsPool.Add(GameObj);
            }
        }
    }
}
