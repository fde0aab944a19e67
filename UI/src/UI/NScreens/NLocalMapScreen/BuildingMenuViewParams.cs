/*
 * Carries the building visual the menu opens for, plus an instant flag. The menu reads Target for
 * the building name and visual.
 */
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NLocalMapScreen
{
	public class BuildingMenuViewParams : ViewParamsBase
	{
		public BuildingVisual Target;
		public bool Instantly;

		public BuildingMenuViewParams(BuildingVisual target, bool instantly = false)
		{
			this.Target = target;
			this.Instantly = instantly;
		}
	}
}
