/*
 * On Enter, switches labels to the Full size state. It registers under the LabelsFull type, so the
 * controller enters it whenever that entry's condition holds.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using UI.NScreens.NGlobalMapScreen.Entities;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class LabelsFullProvider : BaseMapProvider
	{
		private readonly LabelsVisibilityController _labelsVisibilityController;
		
		public LabelsFullProvider(LabelsVisibilityController labelsVisibilityController) 
			: base(MapProviderType.LabelsFull) => _labelsVisibilityController = labelsVisibilityController;

		public override void Enter()
		{
			base.Enter();
			
			_labelsVisibilityController.SwitchSizeStates(UIGalaxyObject.MapObjectSize.Full);
		}
	}
}
