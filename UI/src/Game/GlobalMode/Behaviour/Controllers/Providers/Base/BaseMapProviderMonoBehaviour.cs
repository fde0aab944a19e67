/*
 * Unity component form of IMapProvider, whose type and active flag come from serialized fields.
 * Enter and Exit toggle the flag and log the change.
 */
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
    public abstract class BaseMapProviderMonoBehaviour : MonoBehaviour, IMapProvider
    {
        [SerializeField] protected MapProviderType SerializedType;
        [SerializeField] protected bool ProviderActive;

        public MapProvidersParams.MapProviderParamsEntry ParamsEntry { get; protected set; }

        public MapProviderType Type => SerializedType;

        public void Init(MapProvidersParams.MapProviderParamsEntry paramsEntry)
        {
            ParamsEntry = paramsEntry;
        }

        public virtual void Enter()
        {
            ProviderActive = true;
            uLogger.Log($"Activated {Type}");
        }

        public virtual void Enter(Rect rect)
        {
            Enter();
        }

        public bool Dirty { get; set; }

        /// <summary>
        /// Reset only marks the provider dirty, since this class keeps no throttling state to
        /// clear.
        /// </summary>
        public virtual void Reset()
        {
            Dirty = true;
        }

        public virtual void Exit()
        {
            ProviderActive = false;
            uLogger.Log($"Deactivated {Type}");
        }

        /// <summary>
        /// ManualUpdate and CameraPositionUpdate are empty and not virtual, so camera updates sent
        /// through them have no effect here.
        /// </summary>
        public void ManualUpdate(bool slowZooming = false)
        {
        }

        public void CameraPositionUpdate(Rect rect, bool slowZooming = false)
        {
        }

        public bool IsActive => ProviderActive;
    }
}
