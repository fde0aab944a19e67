/*
 * Makes the sibling UICenterOnChild recenter every time this object is enabled.
 */
using UnityEngine;

namespace QUATELOR.Common
{
	[RequireComponent(typeof(UICenterOnChild))]
	public class NCenterScriptWorkaround : MonoBehaviour
	{
		private void OnEnable()
		{
			var uiCenter = GetComponent<UICenterOnChild>();
			uiCenter.Recenter(true);
		}
	}
}
