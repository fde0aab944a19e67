/*
 * Entity-selection provider for the MaxZoom band that never creates collapsed entries. On Enter it
 * builds from the given rect and subscribes to OnLoaded. A load event forces a refresh of the
 * stored view rect only when one is stored and it overlaps the loaded rect, so loads that arrive
 * before the first view update are ignored.
 */
using Client.UserGalaxy;
using Client.UserMap;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using SA.Common.Misc;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class MaxZoomProvider : BaseEntitySelectionProvider
	{
		private readonly QuadRequestsController _mapRequestController;

		private Rect? _rect;

		public MaxZoomProvider(LabelsVisibilityController labelsVisibilityController, 
			ClusterManager clusterManager,
			EntityLabelVisibilityProvider visibilityProvider,
			QuadRequestsController mapRequestController,
			ZoomLoadProvider loadProvider)
			: base(MapProviderType.MaxZoom, clusterManager, labelsVisibilityController, visibilityProvider)
			=> _mapRequestController = mapRequestController;

		protected override bool CanCreateCollapsed => false;

		public override void Enter(Rect rect)
		{
			base.Enter(rect);
			
			_mapRequestController.OnLoaded += ForceUpdateProvides;
			
			UpdateViewRect(rect);
		}
		
		public override void UpdateViewRect(Rect tiledRect)
		{
			_rect = tiledRect;
			base.UpdateViewRect(tiledRect);
		}

		public override void Exit()
		{
			base.Exit();
			
			_mapRequestController.OnLoaded -= ForceUpdateProvides;
		}

		private void ForceUpdateProvides(Rect rect)
		{
			// For a nullable Rect, default is null, so this first checks that a rect has been
			// stored. _rect is kept after Exit, so the last view rect is used until the next
			// UpdateViewRect.
			if (_rect != default && _rect.Value.Overlaps(rect))
				ForceUpdate(_rect.Value);
		}
	}
}
