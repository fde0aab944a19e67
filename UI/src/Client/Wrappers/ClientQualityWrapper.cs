using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Wrappers
{
	public class ClientQualityWrapper : ClientPersistentBase
	{
		/// <summary>
		/// Maps each requesting object to the pixel light count it needs. Registering the same
		/// object again overwrites its value.
		/// </summary>
		private Dictionary<object, int> _pixelLightCountRequirements = new Dictionary<object, int>();
		private int _requirementPixelLightCountMin;

		public void RegisterRequirementPixelLightCount(object obj, int pixelLightRequirement)
		{
			if (!_pixelLightCountRequirements.ContainsKey(obj))
				_pixelLightCountRequirements.Add(obj, pixelLightRequirement);
			else
				_pixelLightCountRequirements[obj] = pixelLightRequirement;

			RefreshPixelLightCountRequirement();
		}

		public void ReleaseRequirementPixelLightCount(object obj)
		{
			bool removal = _pixelLightCountRequirements.Remove(obj);
			if (removal)
				RefreshPixelLightCountRequirement();
		}

		private void RefreshPixelLightCountRequirement()
		{
			// Applies the largest registered requirement, never less than
			// _requirementPixelLightCountMin. For example, requests of 2 and 4 set pixelLightCount
			// to 4, and releasing the owner of 4 drops it to 2.
			int newRequirement = _requirementPixelLightCountMin;
			foreach (var requirement in _pixelLightCountRequirements)
				newRequirement = Math.Max(newRequirement, requirement.Value);

			QualitySettings.pixelLightCount = newRequirement;
		}
	}
}
