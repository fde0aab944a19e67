/*
 * Holds an inspector-assigned list of extra GameObjects and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens
{
	public class TutorialTagReceiver : MonoBehaviour
	{
		public List<GameObject> AdditionalTargets;
	}
}
