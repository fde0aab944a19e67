/*
 * Holds a single StopDisable flag for other components to read.
 */
using UnityEngine;

namespace QUATELOR.Common {
	public class UIScreenElementParams : MonoBehaviour {
		
		public bool StopDisable;
		
	}
}
