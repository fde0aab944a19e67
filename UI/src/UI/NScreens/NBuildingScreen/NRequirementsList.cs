/*
 * Builds the requirement list for a prerequisites model, with one item for each entity that has an
 * id and one for each resource type with a positive amount. It reports to the owning state panel
 * whether all of them are met. Initialize must set that panel before Setup. Update then rechecks
 * every item about once a second and reports again only when the combined result flips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets.Grids;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NBuildingScreen.Items;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NBuildingScreen
{
	public class NRequirementsList : NBaseAutoResizableVerticalList
	{
		/// <summary>
		/// Seconds until the next recheck; Setup puts it back to 1.
		/// </summary>
		private float                                               _refreshTimer = 1;
		private bool                                                _cachedResult;
		private List<NBaseRequirementListItem>                     _requirements = new List<NBaseRequirementListItem>();
		/// <summary>
		/// When false, unmet resource items do not make the combined result false, both in Setup
		/// and in rechecks.
		/// </summary>
		private bool                                                _lackOfResourcesReturnsFalse = true;
		private NEntityBasicStatePanel                              _superView;

		public void Initialize(NEntityBasicStatePanel superView)
		{
			_superView = superView;
		}

		public void Setup(PrerequisitesParams model, bool lackOfResourcesReturnsFalse, Action<Resources.Type> lackOfResourcesCallback = null)
		{
			_lackOfResourcesReturnsFalse = lackOfResourcesReturnsFalse;
			_refreshTimer = 1f;
			
			Clear();

			bool result = true;

			//add buildings
			if(model.Entities != null)
			{
				foreach(var entity in model.Entities)
				{
					if(entity.Id == null)
						continue;

					if(!CreateRequirement(entity))
						result = false;
				}
			}

			//add resources
			Resources resources = model.Resources;
			// Walks every resource type; zero or negative amounts add no item.
			foreach(Resources.Type resType in Enum.GetValues(typeof(Resources.Type)))
			{
				double resRequired = resources.GetValue(resType);
				if(resRequired <= 0)
					continue;

				if(!CreateResourceRequirement(resType, resRequired, lackOfResourcesCallback))
				{
					if(lackOfResourcesReturnsFalse)
						result = false;
				}
			}

			//send result
			_cachedResult = result;
			// Setup always reports, even when the result is unchanged.
			_superView.OnRequirementsChanged(result);

			//refresh content
			Container.RefreshThisAndParentContainers();
		}

		protected override void OnClear()
		{
			// Drops the tracked items so rechecks only see the items of the current model.
			_requirements.Clear();
		}

		private bool CreateRequirement(PrerequisitesParams.Entity pEntity)
		{
			//create View
			var listItem = CreateItem("QUATELORScreens/BuildingScreen/Items/RequirementListItem");
			var item = (NRequirementListItem)listItem;
			_requirements.Add(item);

			return item.Setup(pEntity);
		}

		private bool CreateResourceRequirement(Resources.Type resourceType, double requiredResourceValue, Action<Resources.Type> lackOfResourcesCallback)
		{
			var item = (NResourcesRequirementListItem)CreateItem("QUATELORScreens/BuildingScreen/Items/ResourceRequirementListItem");
			_requirements.Add(item);
			return item.Setup(resourceType, requiredResourceValue, lackOfResourcesCallback);
		}

		private void RefreshConditions()
		{
			bool result = true;
			foreach(var req in _requirements)
			{
				if(!req.Refresh())
				{
					if(!_lackOfResourcesReturnsFalse && req is NResourcesRequirementListItem)
					{
						continue;
					}
					else
						result = false;
				}
			}

			// Reports only on a change, so the panel is not called again every second.
			if(_cachedResult != result)
			{
				_cachedResult = result;
				_superView.OnRequirementsChanged(result);
			}
		}

		void Update()
		{
			_refreshTimer -= Time.deltaTime;
			if(_refreshTimer > 0)
				return;

			// Adding 1 instead of resetting keeps the pace steady: at -0.02 s the next check comes
			// after 0.98 s.
			_refreshTimer++;
			RefreshConditions();
		}

		public NBaseRequirementListItem GetFirstRequirement()
		{
			// Returns the first unmet item, or null when all are met or the list is empty.
			return _requirements.FirstOrDefault(q=>!q.MeetsRequirement);
		}
	}
}
