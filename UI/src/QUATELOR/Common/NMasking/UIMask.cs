/*
 * Draws one NGUI widget whose shape comes from a sliced mask sprite and whose texture coordinates
 * also sample a separate simple image sprite. On each fill it makes both sprites rebuild and reads
 * their vertices into temporary lists. It then copies the mask's positions and UVs, and adds to
 * each vertex a second UV pair found by locating that vertex inside the image's rectangle. Atlas,
 * material, shader and drawing size are forwarded to the mask sprite. In play mode the two source
 * sprites are then made nearly transparent, and OnUpdate refills this widget whenever either
 * sprite's transform changes.
 */
using UnityEngine;

namespace QUATELOR.Common.NMasking {
	/// <summary>
	///     This kind of mask is used to mask NGUI objects
	/// </summary>

	[ExecuteInEditMode]
	[AddComponentMenu("NGUI/UI/NGUI Mask")]
	public class UIMask : UIWidget {
		[HideInInspector]
		[SerializeField] protected Shader mShader;

		[HideInInspector]
		[SerializeField] private UISprite mSlicedMask;

		[HideInInspector]
		[SerializeField] private UISprite mSimpleImage;


		[HideInInspector]
		[SerializeField] protected Rect mRect = new Rect( 0f, 0f, 1f, 1f );

		/// <summary>
		/// Premultiplied-alpha cache: -1 means not yet checked, 1 yes, 0 no; premultipliedAlpha
		/// fills it and material or shader changes reset it to -1.
		/// </summary>
		private int mPMA = -1;

		public UISprite SlicedMask {
			get => mSlicedMask;
			set {
				// The widget leaves its panel before the swap, and MarkAsChanged then rebuilds it
				// with the new sprite.
				if ( mSlicedMask != value ) {
					RemoveFromPanel();
					mSlicedMask = value;
					MarkAsChanged();
				}
			}
		}

		public UISprite SimpleImage {
			get => mSimpleImage;
			set {
				if ( mSimpleImage != value ) {
					RemoveFromPanel();
					mSimpleImage = value;
					MarkAsChanged();
				}
			}
		}

		public UIAtlas atlas {
			get =>
				SlicedMask == null
					? null
					: SlicedMask.atlas;
			set {
				if ( SlicedMask != null ) {
					SlicedMask.atlas = value;
				}
			}
		}

		public override Material material {
			get =>
				SlicedMask == null
					? null
					: SlicedMask.material;
			set {
				if ( mMat != value ) {
					RemoveFromPanel();
					if ( SlicedMask != null ) {
						SlicedMask.material = value;
					}

					// A new material may carry another shader, so the premultiplied-alpha answer
					// is worked out again on next use.
					mPMA = -1;
					MarkAsChanged();
				}
			}
		}

		public override Shader shader {
			get =>
				SlicedMask == null
					? null
					: SlicedMask.shader;
			set {
				if ( mShader != value ) {
					if ( SlicedMask != null ) {
						SlicedMask.shader = value;
					}

					// The cache is cleared and the widget marked changed only when this widget has
					// no material of its own.
					if ( mMat == null ) {
						mPMA = -1;
						MarkAsChanged();
					}
				}
			}
		}

		public bool isValid => SlicedMask == null ? false : SlicedMask.GetAtlasSprite() != null;

		public bool premultipliedAlpha {
			get {
				// Checked once, by looking for "Premultiplied" in the material's shader name; a
				// missing material or shader counts as not premultiplied.
				if ( mPMA == -1 ) {
					var mat = material;
					mPMA = mat != null && mat.shader != null &&
					       mat.shader.name.Contains( "Premultiplied" ) == true
						? 1
						: 0;
				}

				return mPMA == 1;
			}
		}

		public Rect uvRect {
			get => mRect;
			set {
				if ( mRect != value ) {
					mRect = value;
					MarkAsChanged();
				}
			}
		}

		public override Vector4 drawingDimensions =>
			SlicedMask == null ? Vector4.zero : SlicedMask.drawingDimensions;

		public override void MakePixelPerfect() {
			base.MakePixelPerfect();
		}

		/// <summary>
		/// Appends one vertex per mask vertex: position and UV xy from the mask, UV zw from the
		/// image at the same relative spot, and this widget's color with its final alpha. Nothing
		/// is added when either sprite is missing or disabled, or when the image wrote no vertices.
		/// </summary>
		public void OnFill( BetterList<Vector3> verts, BetterList<Vector4> uvs, BetterList<Color> cols ) {
			var c2 = color;
			c2.a = finalAlpha;
			var pma = premultipliedAlpha;
			Color32 c32 = pma ? NGUITools.ApplyPMA( c2 ) : c2;

			if ( SlicedMask == null || SimpleImage == null ) {
				return;
			}

			if ( !SlicedMask.enabled || !SimpleImage.enabled ) {
				return;
			}

			// Both sprites are invalidated and rebuilt so that WriteToBuffers below reads their
			// current geometry.
			SlicedMask.Invalidate( false );
			SimpleImage.Invalidate( false );

			SlicedMask.UpdateGeometry( Random.Range( 0, 100000 ) );
			SimpleImage.UpdateGeometry( Random.Range( 0, 100000 ) );

			var vConfs = new System.Collections.Generic.List<Vector3>();

			var vUV = new System.Collections.Generic.List<Vector2>();

			var vCol = new System.Collections.Generic.List<Color>();

			var vMask = new System.Collections.Generic.List<Vector3>();

			var vAdditionalUV1 = new System.Collections.Generic.List<Vector4>();

			var vAdditionalUV2 = new System.Collections.Generic.List<Vector4>();

			var vOriginal = new System.Collections.Generic.List<Vector3>();

			var vOriginalUV = new System.Collections.Generic.List<Vector2>();

			var vOriginalCol = new System.Collections.Generic.List<Color>();

			var vOriginalMask = new System.Collections.Generic.List<Vector3>();

			var vOriginalAdditionalUV1 = new System.Collections.Generic.List<Vector4>();

			var vOriginalAdditionalUV2 = new System.Collections.Generic.List<Vector4>();

			// vConfs and vUV come from the same call, so both hold one entry per mask vertex, as
			// the loop below expects.
			SlicedMask.WriteToBuffers( vConfs, vUV, vCol, vMask, vAdditionalUV1, vAdditionalUV2 );
			SimpleImage.WriteToBuffers( vOriginal, vOriginalUV, vOriginalCol, vOriginalMask, vOriginalAdditionalUV1,
				vOriginalAdditionalUV2 );

			if ( vOriginal.Count == 0 ) {
				return;
			}

			// The image rectangle is read from its first three vertices: x from vertices 1 and 2,
			// y from vertices 0 and 1; the image UVs use the same indices.
			var baseX = vOriginal[1].x;
			var sizeX = vOriginal[2].x;

			var baseY = vOriginal[0].y;
			var sizeY = vOriginal[1].y;

			for ( var i = 0; i < vConfs.Count; i++ ) {
				// Example: image x from 100 to 300 and a mask vertex at x 150 give sX = 50 / 200 =
				// 0.25, so u lies a quarter of the way between the image's edge UVs. Mathf.Lerp
				// clamps the weight to 0..1, so a vertex outside the image takes the edge UV.
				var sX = ( vConfs[i].x - baseX ) / ( sizeX - baseX );
				var sY = ( vConfs[i].y - baseY ) / ( sizeY - baseY );

				verts.Add( vConfs[i] + new Vector3( 0, 0, 0 ) );
				uvs.Add( new Vector4( vUV[i].x, vUV[i].y,
					debugLerp( vOriginalUV[1].x, vOriginalUV[2].x, sX ),
					debugLerp( vOriginalUV[0].y, vOriginalUV[1].y, sY ) ) );
				cols.Add( c32 );
			}

			// In play mode the source sprites are left at a tiny non-zero alpha, so they are
			// nearly invisible; in the editor they are shown fully.
			if ( Application.isPlaying ) {
				SlicedMask.alpha = 0.002f;
				SimpleImage.alpha = 0.002f;
			} else {
				SlicedMask.alpha = 1;
				SimpleImage.alpha = 1;
			}
		}

		private float debugLerp( float a, float b, float w ) => Mathf.Lerp( a, b, w );

		/// <summary>
		/// In play mode, a transform change on either source sprite invalidates this widget so that
		/// its combined geometry is filled again.
		/// </summary>
		protected override void OnUpdate() {
			base.OnUpdate();

			if ( Application.isPlaying ) {
				if ( SlicedMask == null || SimpleImage == null ) {
					return;
				}

				if ( !SlicedMask.enabled || !SimpleImage.enabled ) {
					return;
				}

				if ( SlicedMask.UpdateTransform( Random.Range( 0, 100000 ) ) ) {
					Invalidate( false );
				}

				if ( SimpleImage.UpdateTransform( Random.Range( 0, 100000 ) ) ) {
					Invalidate( false );
				}
			}
		}
	}
}
