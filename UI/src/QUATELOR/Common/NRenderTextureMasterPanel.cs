/*
 * Routes the master's fade Alpha to a UIPanel's alpha.
 */
using UnityEngine;

namespace QUATELOR.Common {
	public class NRenderTextureMasterPanel : NRenderTextureMaster {
		[SerializeField] private UIPanel _panel;

		public override float Alpha {
			get => _panel.alpha;
			set => _panel.alpha = value;
		}
	}
}
