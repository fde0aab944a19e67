/*
 * Label that shows a resource amount with the icon of one of five resource types. Both `SetLabel`
 * overloads switch icons and then activate the label's object; the string overload writes the text
 * as given, and the numeric one formats through `CommonUIHelpers.SetResource`.
 */
using System;
using QUATELOR.Common.Helpers;
using UnityEngine;
using UI.Helpers;

namespace UI.NWidgets.NMisc
{
	public class ResourceLabel : UILabel
	{
		public enum ResourceType
		{
			Blue,
			Gray,
			Green,
			Yellow,
			Time
		}

		public GameObject icon_blue;
		public GameObject icon_gray;
		public GameObject icon_green;
		public GameObject icon_yellow;
		public GameObject icon_time;

		/// <summary>
		/// Last numeric value, passed by ref to `SetResource` and kept between calls.
		/// </summary>
		private double _cachedValue = Double.MinValue;

		public void SetLabel(ResourceLabel.ResourceType type, string value)
		{
			SetIcon(type);
			text = value;
			CommonUIHelpers.SetActive(gameObject, true);
		}

		public void SetLabel(ResourceLabel.ResourceType type, double value)
		{
			SetIcon(type);
			CommonUIHelpers.SetResource(this, value, ref _cachedValue);
			CommonUIHelpers.SetActive(gameObject, true);
		}

		/// <summary>
		/// Activates only the icon matching `type` and hides the others; icons left unassigned are
		/// skipped.
		/// </summary>
		private void SetIcon(ResourceLabel.ResourceType type)
		{
			if (icon_blue != null)
				CommonUIHelpers.SetActive(icon_blue, type == ResourceType.Blue);

			if (icon_gray != null)
				CommonUIHelpers.SetActive(icon_gray, type == ResourceType.Gray);

			if (icon_green != null)
				CommonUIHelpers.SetActive(icon_green, type == ResourceType.Green);

			if (icon_yellow != null)
				CommonUIHelpers.SetActive(icon_yellow, type == ResourceType.Yellow);

			if (icon_time != null)
				CommonUIHelpers.SetActive(icon_time, type == ResourceType.Time);
		}
	}
}
