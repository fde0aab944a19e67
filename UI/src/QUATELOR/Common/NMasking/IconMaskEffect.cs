/*
 * Masks an NGUI UITexture icon with the texture of another UITexture widget. On enable, the mask
 * may first be nine-slice rescaled to the mask widget's size and border, and the result is cached
 * in a shared table keyed by mask name, size, border and mode. A masking material from a second
 * shared table is then assigned, with the icon as _MainTex and the mask as _AlphaTex. The parent
 * panel is looked up before InitMask runs, and without one no material is applied.
 */
using System.Linq;
using UnityEngine;

namespace QUATELOR.Common.NMasking {
	public class IconMaskEffect : MonoBehaviour {
		/// <summary>
		/// Shared by every instance and reassigned from the singletons in each Awake, so rescaled
		/// masks are reused across icons.
		/// </summary>
		static QUATELOR.Common.NTextureProcessing.RescaledTexturesTable rescaledMasksTable;
		static QUATELOR.Common.NTextureProcessing.MaskingMaterialsTable maskingMaterialsTable;

		private UIPanel parentPanel;
		private UITexture uiTexture;

		public UITexture maskUITexture;
		public NineSliceScalingMode scalingMode = NineSliceScalingMode.HardCutToCenter;

		void Awake() {
			uiTexture = GetComponent<UITexture>();
			rescaledMasksTable = QUATELOR.Common.NTextureProcessing.RescaledTexturesTable.Instance;
			maskingMaterialsTable = QUATELOR.Common.NTextureProcessing.MaskingMaterialsTable.Instance;
		}

		void Start() {
		}

		void OnEnable() {
			if (parentPanel == null)
				parentPanel = GetComponentInParent<UIPanel>();

			InitMask();
		}

		public void InitMask() {
			if (uiTexture == null || uiTexture.mainTexture == null || maskUITexture == null || maskUITexture.mainTexture == null) {
				Debug.LogError("IconMaskEffect.cs error: icon or mask is not specified in editor");
				return;
			}

			Texture texture = uiTexture.mainTexture;
			Texture mask = maskUITexture.mainTexture;

			// Cache key: two icons with the same mask name, widget size, border and mode share one
			// rescaled texture.
			var maskTextureData = new QUATELOR.Common.NTextureProcessing.TextureData(mask.name, maskUITexture.width, maskUITexture.height, maskUITexture.border, scalingMode);

			QUATELOR.Common.NTextureProcessing.TextureRescaler.RescalingMethod rescaler = null;
			// HardCutToCenter skips rescaling and uses the original mask texture; a mode with no
			// case below leaves rescaler null, which also keeps the original unless the cache
			// already holds an entry.
			if (scalingMode != NineSliceScalingMode.HardCutToCenter) {
				switch (scalingMode) {
					case NineSliceScalingMode.RescaleAndCopyCorners:
						rescaler = QUATELOR.Common.NTextureProcessing.TextureRescaler.NineSliceRescaleAndCopyCorners;
						break;
					case NineSliceScalingMode.Point:
						rescaler = QUATELOR.Common.NTextureProcessing.TextureRescaler.NineSlicePointRescale;
						break;
					case NineSliceScalingMode.Bilinear:
						rescaler = QUATELOR.Common.NTextureProcessing.TextureRescaler.NineSliceBilinearRescale;
						break;
				}

				if (rescaledMasksTable.Contains(maskTextureData)) {
					mask = rescaledMasksTable.Get(maskTextureData);
				} else if (rescaler != null) {
					var maskTextureName = mask.name;
					mask = rescaler(mask, maskUITexture.width, maskUITexture.height, maskUITexture.border);
					mask.name = maskTextureName;

					rescaledMasksTable.Add(maskTextureData, mask);
				}
			}

			ApplyClipMask(texture, mask);
		}

		void ApplyClipMask(Texture mainTexture, Texture maskTexture) {
			if (parentPanel == null) {
				return;
			}

			// The material is chosen by the panel's clipping mode as well as by both textures, and
			// the two textures are set on it again after it is fetched.
			uiTexture.material = maskingMaterialsTable.GetMaterial(mainTexture, maskTexture, parentPanel.clipping);
			uiTexture.material.SetTexture("_MainTex", mainTexture);
			uiTexture.material.SetTexture("_AlphaTex", maskTexture);
		}

		void OnDisable() {
			// Because the material is cleared here, OnEnable must rebuild it through InitMask.
			uiTexture.material = null;
		}
	}
}
