/*
 * Calls Init whenever enabled, in edit mode too; Init returns at once when isReady is set and
 * force is false, and Start and Update have empty bodies.
 */
using UnityEngine;

namespace QUATELOR.Common.Deprecated
{
    [ExecuteInEditMode]
    public class NChartHorisontal : MonoBehaviour
    {
        public Transform Container;
        private bool isReady = false;

        public void Init(bool force = false)
        {
            if (isReady && !force) return;
        }

        private void OnEnable()
        {
            Init();
        }

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
