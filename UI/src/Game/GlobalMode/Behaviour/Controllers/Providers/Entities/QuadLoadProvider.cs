/*
 * Requests matchmaking data for the tiled rect from the quad request controller, at once on Enter
 * and whenever UpdateViewRect runs, with CameraDelayS set to 1. It registers under the Matchmaking
 * type, so it shares MatchMakingProvider's params entry and condition.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class QuadLoadProvider : BaseMapProvider
	{
		private readonly QuadRequestsController _requestController;
		
		public QuadLoadProvider(QuadRequestsController requestController) : base(MapProviderType.Matchmaking) 
			=> _requestController = requestController;

		public override void Enter(Rect rect)
		{
			base.Enter(rect);
			
			UpdateViewRect(rect);
		}

		protected override float CameraDelayS => 1;

		public override void UpdateViewRect(Rect tiledRect)
		{
			base.UpdateViewRect(tiledRect);

			_requestController.LoadMatchMaking(tiledRect);
		}
	}
}
