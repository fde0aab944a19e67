/*
 * Keeps entity labels in step with the view. After widening the tiled rect, it removes the labels
 * of planets outside that rect, batches those lying far beyond it for a second removal call, and
 * creates labels for planets inside it. It runs on Enter and on every camera position update, and
 * it does nothing while the game client, its map or the net client is not ready.
 */
using System.Collections.Generic;
using Client.UserMap;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using SA.Shared.Logic.Transferable.MapLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class EntityLabelVisibilityProvider : BaseMapProvider
	{
		private readonly LabelsVisibilityController _labelsVisibilityController;

		public EntityLabelVisibilityProvider(LabelsVisibilityController labelsVisibilityController)
			: base(MapProviderType.LabelVisibilityToggler)
			=> _labelsVisibilityController = labelsVisibilityController;

		public override void Enter(Rect rect)
		{
			base.Enter(rect);
			
			UpdateViewRect(rect);
		}
		
		public override void CameraPositionUpdate(Rect tiledRect, bool slowZooming = false)
			=> UpdateViewRect(tiledRect);

		/// <summary>
		/// Compares squared lengths. A 10 by 10 rect gives 200, so a point 10 units from the center
		/// on both axes (also 200) counts as too far.
		/// </summary>
		private bool CheckTooFar(Rect rect, Vector2 point)
		{
			float rectDiagonal = rect.width*rect.width + rect.height * rect.height;
			float distance = (rect.center.x - point.x) * (rect.center.x - point.x) + (rect.center.y - point.y) * (rect.center.y - point.y);

			return distance >= rectDiagonal;
		}
		
		public override void UpdateViewRect(Rect tiledRect)
		{
			if (GameClient.Instance == null 
			    || GameClient.Instance.Map == null
			    || !GameClient.Instance.IsNetClientOk)
			{
				return;
			}
			
			var packForRemove = new List<PlanetId>();
			
			// Rect is a struct, so widening the parameter (factors 1.1 and 1.2) leaves the
			// caller's rect unchanged.
			tiledRect.ScaleRect(1.1f, 1.2f);

			foreach (var planetId in _labelsVisibilityController.VisibleLabels)
			{
				SharedVec2 position = EntityInfoStaticResolver.GeneratePosition(planetId);
				
				if (!tiledRect.Contains(position.ToVec2()))
				{
					// Every label outside the rect is removed; only those beyond the diagonal also
					// go to RemoveFarLabels.
					if (CheckTooFar(tiledRect, position.ToVec2()))
						packForRemove.Add(planetId);

					_labelsVisibilityController.RemoveLabel(planetId);
				}
				else
				{
					GalaxyEntity entity = GameClient.Instance.UserGalaxy.GetEntity(planetId);

					if (entity != null)
						_labelsVisibilityController.CreateLabel(GameClient.Instance.UserGalaxy.GetEntity(planetId));
				}
			}
			
			if (packForRemove.Count > 0)
			{
				_labelsVisibilityController.RemoveFarLabels(packForRemove);

				this.Pool.PlanetIdListPool.Push(packForRemove);
			}
		}
	}
}
