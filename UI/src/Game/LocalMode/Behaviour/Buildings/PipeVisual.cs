/*
 * Owns one instantiated pipe model. Activate creates it under this transform from the resource
 * path for PipeType, and Deactivate destroys it so that the next Activate loads it again.
 */
using Core;
using UnityEngine;

namespace Game.LocalMode.Behaviour.Buildings
{
    /// <summary>
    /// A pipe between base buildings; its model is loaded while the base is active.
    /// </summary>
    public class PipeVisual : MonoBehaviour
    {
        private const string ResourcesRoot = "DynamicContent/LocalMap/Pipes/";

        public Pipes PipeType;

        private GameObject _model;

        public static string GetPath(Pipes pipeType)
        {
            // The path is the root folder followed by the enum value's name.
            return ResourcesRoot + pipeType;
        }

        public void Activate()
        {
            if (_model == null)
            {
                _model = MainApplication.Instance.MainResources.GetAndCreate(transform, GetPath(PipeType)).Instance;
            }
        }

        public void Deactivate()
        {
            if (_model != null)
            {
                Destroy(_model);
                _model = null;
            }
        }
    }
}
