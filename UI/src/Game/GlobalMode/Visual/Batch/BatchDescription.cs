/*
 * Holds a list of BatchObjects and adds or removes them as a group through a BatchController; both
 * calls do nothing until Init supplies the controller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.GlobalMode.Visual.Batch
{
    public class BatchDescription : MonoBehaviour
    {
        public List<BatchObject> BatchObjects;

        private BatchController _batchController;

        public void Init(BatchController controller)
        {
            _batchController = controller;
        }

        public void AddToBatch()
        {
            if (_batchController != null)
            {
                _batchController.AddToRenderBatches(BatchObjects);
            }
        }

        public void RemoveFromBatch()
        {
            if (_batchController != null)
            {
                _batchController.RemoveFromRenderBatches(BatchObjects);
            }
        }
    }
}
