/*
 * Registers its own transform with the system's shared mask renderer on Awake.
 */
using UnityEngine;

namespace QUATELOR.Common.NMasking {
	public class NGUIMaskTarget : MonoBehaviour {
		private NGUIMaskRenderer _renderer;
		public NGUIMaskRenderer Renderer {
			get {
				return _renderer ?? (_renderer = QUATELORSystem.Instance.MaskRenderer);
			}
		}

		protected void Awake() {
			Renderer.AddMask(transform);
		}
	}
}
