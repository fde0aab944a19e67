/*
 * On Enter, switches labels to the Medium size state under the LabelsNoFull type. Because the
 * controller runs all exits before enters, when this provider and LabelsFullProvider swap in one
 * pass, the entering provider's SwitchSizeStates call comes after the other's Exit.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class LabelsNotFullProvider : BaseMapProvider
	{
		private readonly LabelsVisibilityController _labelsVisibilityController;
		
		public LabelsNotFullProvider(LabelsVisibilityController labelsVisibilityController) 
			: base(MapProviderType.LabelsNoFull) => _labelsVisibilityController = labelsVisibilityController;
		
		public override void Enter()
		{
			base.Enter();
			
			_labelsVisibilityController.SwitchSizeStates(UIGalaxyObject.MapObjectSize.Medium);
		}
	}
}
