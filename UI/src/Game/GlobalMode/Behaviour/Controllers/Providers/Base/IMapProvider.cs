/*
 * A global-map provider is initialised with its params entry, entered with a view rect, updated
 * manually or when the camera moves, and reset or exited, while Dirty and IsActive expose its
 * state.
 */
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
    using MapProviderEntry = MapProvidersParams.MapProviderParamsEntry;

    public interface IMapProvider
    {
        MapProviderType Type                { get; }

        MapProviderEntry ParamsEntry        { get; }
        
        void Init           ( MapProviderEntry paramsEntry );
        
        void Enter          ( Rect rect );

        bool Dirty          { get; set; }

        void Reset          ();
        
        void Exit           ();
        
        /// <summary>
        /// slowZooming defaults to false here and in CameraPositionUpdate.
        /// </summary>
        void ManualUpdate   ( bool slowZooming = false );
        
        void CameraPositionUpdate( Rect rect, bool slowZooming = false );

        bool IsActive       { get; }
    }
}
