/*
 * Fills one side of a report header with the entity info in report-title format, then a flag built
 * from pirate data or from the user's corporation. The caller's blueEmptyFlag only affects the
 * non-pirate path.
 */
using UI.NScreens.NMccScreen.Widgets;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportEntityInfoWidget : MonoBehaviour
	{
		[SerializeField] private GalaxyEntityInfoWidgetV2 _entityInfo;
		[SerializeField] private GalaxyEntityFlagV2 _entityFlag;

		public void Setup(GalaxyEntityViewInfo entityViewInfo, bool blueEmptyFlag)
		{
			_entityInfo.Setup(entityViewInfo, GalaxyEntityInfoFormat.ReportTitle);

			if (entityViewInfo.IsPirate)
			{
				_entityFlag.Setup(entityViewInfo, false);
			}
			else
			{
				_entityFlag.SetupUser(entityViewInfo.InCorporation, entityViewInfo.CorpFlag, blueEmptyFlag);
			}
		}
	}
}
