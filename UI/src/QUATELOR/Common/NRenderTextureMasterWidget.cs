/*
 * Fades a single UIWidget: the master's Alpha reads and writes that widget's alpha while content
 * loads and fades in.
 */
using System;
using DG.Tweening;
using SA.Resources;
using UnityEngine;
using Object = UnityEngine.Object;

namespace QUATELOR.Common {
	public class NRenderTextureMasterWidget : NRenderTextureMaster {
		[SerializeField] private UIWidget _widget;

		public override float Alpha {
			get => _widget.alpha;
			set => _widget.alpha = value;
		}
	}
}
