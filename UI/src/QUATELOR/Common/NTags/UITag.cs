/*
 * Clicking calls the OnTrigger delegate first, then the virtual Execute; Initialize and Execute
 * are empty hooks for subclasses.
 */
using System;
using UnityEngine;

namespace QUATELOR.Common.NTags {
	public class UITag : MonoBehaviour {
		public string TagID;
		
		public Action OnTrigger;
		public virtual void Initialize() { }

		public virtual void Execute() { }

		public void OnClick() {
			OnTrigger?.Invoke();
			Execute();
		}
	}
}
