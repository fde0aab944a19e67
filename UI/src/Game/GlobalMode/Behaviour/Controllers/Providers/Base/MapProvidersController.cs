/*
 * Builds the global map's fixed set of providers and switches each on or off every other frame by
 * testing its configured condition against the camera height or the normalized zoom. Init pairs
 * every provider with the params entry for its type. ManualUpdate then sorts providers into
 * activation and deactivation queues, runs all exits before any enters, and refreshes or updates
 * the providers that stay active. Reset and Uninit shut providers down, and Uninit also drops the
 * list and viewport so later ManualUpdate calls return at once. ProviderCondition holds the
 * threshold band that each entry is tested against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.GlobalMode.Behaviour.Controllers.Providers.Entities;
using Game.GlobalMode.Behaviour.Controllers.Providers.Flights;
using Game.GlobalMode.Viewport;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
	public class MapProvidersController : MonoBehaviour
	{
		/// <summary>
		/// Both queues are filled and drained within one ManualUpdate pass; keeping them as fields
		/// lets the same lists be reused from frame to frame.
		/// </summary>
		private readonly List<IMapProvider> _deactivationQueue = new List<IMapProvider>();
		private readonly List<IMapProvider> _activationQueue = new List<IMapProvider>();

		private List<IMapProvider> _registeredProviders;
		private MapProvidersParams _providersParams;
		private GlobalMapCameraViewport _viewport;
		private Dictionary<MapProviderType, MapProvidersParams.MapProviderParamsEntry> _paramsStore;
		
		public List<IMapProvider> RegisteredProviders => _registeredProviders;
		
		/// <summary>
		/// Returns the first registered provider whose Type matches and that is a T, or null if
		/// there is none. Before Init or after Uninit the list is null, so FirstOrDefault throws
		/// ArgumentNullException.
		/// </summary>
		public T GetProvider<T>(MapProviderType type) where T : class, IMapProvider => 
			_registeredProviders.FirstOrDefault(x => x.Type == type && x is T) as T;

		public void Init(GlobalMapGameMode mode, MapProvidersParams providersParams)
		{
			ModeController modeController = mode.ModeController;
			_viewport = modeController.ViewportController;
			_paramsStore = new Dictionary<MapProviderType, MapProvidersParams.MapProviderParamsEntry>();
			_providersParams = providersParams;
			
			// Dictionary.Add throws ArgumentException if two entries share a Type.
			foreach (MapProvidersParams.MapProviderParamsEntry param in _providersParams.Providers)
				_paramsStore.Add(param.Type, param);

			// These two instances are placed in the list and also handed to MaxZoomProvider and
			// MatchMakingProvider, so each one is shared by those providers.
			var visibilityProvider = new EntityLabelVisibilityProvider(modeController.LabelsVisibilityController);
			var loadMapProvider = new ZoomLoadProvider(modeController.RequestsController);

			// List order is the order in which ManualUpdate tests, exits and enters providers on
			// each pass.
			_registeredProviders = new List<IMapProvider>
			{
				new SolarsLoadProvider(),

				new FlightsFullProvider(modeController.FleetLineController, 
					modeController.FlightsRequestsController, modeController.FleetVisualController),
				new FlightsFullLimitedProvider(modeController.FleetLineController, 
					modeController.FlightsRequestsController, modeController.FleetVisualController),
				new FlightsOwnAlliesProvider(modeController.FleetLineController, 
					modeController.FleetVisualController),
				
				loadMapProvider,
				new QuadLoadProvider(modeController.RequestsController),

				new MaxZoomProvider(modeController.LabelsVisibilityController, 
					modeController.ClusterManager, visibilityProvider, modeController.RequestsController, loadMapProvider),
				
				new MatchMakingProvider(modeController.LabelsVisibilityController,
					modeController.ClusterManager, visibilityProvider, modeController.RequestsController),

				new SolarsMeshesVisibleProvider(modeController.SolarsController),
				new PlanetsMeshesVisibleProvider(modeController.VisualsController, 
					modeController.SolarsController, modeController.RequestsController),
				new NpcsMeshesVisibleProvider(modeController.VisualsController, modeController.RequestsController),
				new LabelsNotFullProvider(modeController.LabelsVisibilityController),
				new LabelsFullProvider(modeController.LabelsVisibilityController),
				
				visibilityProvider,
				
				new FlightsBattlesProvider(modeController.ViewportController, modeController.BattlesController)
			};
			
			// Every registered Type needs an entry in the params. A missing one makes the indexer
			// throw KeyNotFoundException, and the providers after it stay uninitialised.
			for (int i = 0; i < _registeredProviders.Count; i++)
				_registeredProviders[i].Init(_paramsStore[_registeredProviders[i].Type]);
		}

		public void Reset()
		{
			if (_registeredProviders == null)
				return;

			// Calls Reset and then Exit on every provider, whether active or not.
			for (int i = 0; i < _registeredProviders.Count; i++)
			{
				_registeredProviders[i].Reset();
				_registeredProviders[i].Exit();
			}
		}

        public void ManualUpdate(bool slowZooming = false)
        {
            // Runs only when frameCount is odd, so providers are evaluated on every second frame.
            if (_registeredProviders == null || _viewport == null || Time.frameCount % 2 == 0)
            {
                return;
            }

            for (int i = 0; i < _registeredProviders.Count; i++)
            {
                IMapProvider provider = _registeredProviders[i];

                if (provider == null)
                    continue;

                MapProvidersParams.MapProviderParamsEntry providerParam = provider.ParamsEntry;
                if (providerParam == null)
                    continue;

                // Example: with Measure Absolute, MinThreshold 10 and MaxThreshold 50, a camera
                // height of 49 passes and a height of 50 fails.
                bool condition = providerParam.Condition.ConditionPassed(_viewport.CurrentCamHeight, _viewport.NormalizedZoom);
                
                if (condition)
                {
                    if (!provider.IsActive)
                    {
                        _activationQueue.Add(provider);
                    }
                    else
                    {
                        // A dirty active provider is rebuilt with an Exit and an Enter on the
                        // current tiled rect before its regular update.
                        if (provider.Dirty)
                        {
                            provider.Dirty = false;
                            provider.Exit();
                            provider.Enter(_viewport.GetViewportTiledRect());
                        }
                        
                        provider.ManualUpdate(slowZooming);
                    }
                }
                else if (provider.IsActive)
                {
                    _deactivationQueue.Add(provider);
                }
            }
            
            // All exits run before any enter, so when one provider's band ends where another's
            // begins, the leaving provider's Exit comes before the newcomer's Enter in the same
            // pass.
            for (int i = 0; i < _deactivationQueue.Count; i++)
                _deactivationQueue[i].Exit();
			
            // Providers entered here get no ManualUpdate in this pass; their first one comes on
            // the next evaluated frame.
            for (int i = 0; i < _activationQueue.Count; i++)
            {
                // Enter builds from the current rect, so a dirty mark made while inactive (Reset)
                // is met here and needs no second refresh on the next pass.
                _activationQueue[i].Dirty = false;
                _activationQueue[i].Enter(_viewport.GetViewportTiledRect());
            }
			
            _activationQueue.Clear();
            _deactivationQueue.Clear();
        }

        public void Uninit()
        {
			// Only active providers are exited. _paramsStore is kept, and a later Init rebuilds
			// everything.
			if (_registeredProviders != null)
				foreach (IMapProvider provider in _registeredProviders.Where(p => p != null && p.IsActive))
					provider.Exit();
            
            _registeredProviders = null;
            _viewport = null;
        }
	}

	/// <summary>
	/// Marked Serializable so Unity can store it as configuration. Providers supplies the entries
	/// that Init looks up by Type.
	/// </summary>
	[Serializable]
	public class MapProvidersParams
	{
		public EntityLabelRectParams LabelRectParams;
		public List<MapProviderParamsEntry> Providers;

		[Serializable]
		public class MapProviderParamsEntry
		{
			public MapProviderType Type;
			public ProviderCondition Condition;
		}
		
		[Serializable]
		public class EntityLabelRectParams
		{
			public float Width;
			public float Height;
			public float YOffset;
		}
	}

	[Serializable]
	public class ProviderCondition
	{
		public Type Measure;
		public float MinThreshold;
		public float MaxThreshold;

		public enum Type
		{
			Absolute,
			Relative
		}

		/// <summary>
		/// Tests the half-open band from MinThreshold up to, but not including, MaxThreshold.
		/// Absolute measures camera height and Relative measures normalized zoom; any other Measure
		/// value fails.
		/// </summary>
		public bool ConditionPassed(float absoluteHeight, float relativeHeight)
		{
			switch (Measure)
			{
				case Type.Absolute:
					return MinThreshold <= absoluteHeight && absoluteHeight < MaxThreshold;
				case Type.Relative:
					return MinThreshold <= relativeHeight && relativeHeight < MaxThreshold;
				default:
					return false;
			}
		}

		/// <summary>
		/// Checks only the upper bound, so a value below MinThreshold still passes.
		/// </summary>
		public bool MaxConditionPassed(float absoluteHeight, float relativeHeight)
		{
			switch (Measure)
			{
				case Type.Absolute:
					return absoluteHeight < MaxThreshold;
				case Type.Relative:
					return relativeHeight < MaxThreshold;
				default:
					return false;
			}
		}
	}
}
