/*
 * Draws a screen-filling dark mesh that either covers everything (popup mode) or frames one UI
 * element around a transparent hole. UpdateMesh rebuilds the mesh when the alpha changes, when the
 * screen size changes, or when the target's bounds relative to the UIRoot move. The same mesh
 * becomes the collider mesh. InitIfNotYet must run before any Show call, since UpdateMesh uses
 * uiRoot, mesh and the components it fetches. When the framed target is gone, Update finds it
 * again by its recorded GameObject name and reattaches the click callback.
 */
using System;
using UnityEngine;

namespace QUATELOR.Widgets.Deprecated.NTutorial
{
	public class NTutorialDarkness : MonoBehaviour
	{
		public GameObject gameObjectArrow;

		private UIRoot uiRoot;
		private MeshFilter meshFilter;
		private MeshCollider meshCollider;
		private Mesh mesh;

		private int lastScreenHeight;
		private int lastScreenWidth;
		private Bounds lastBounds;

		private UIRect uiRect;


		/// <summary>
		/// Vertices 0–3 are the outer screen corners, 4–7 the mid ring offset by the gap, and 8–11
		/// the target's corners. These 16 triangles fill the outer-to-mid and mid-to-inner bands
		/// and leave the inner rectangle unfilled.
		/// </summary>
		private int[] triangles = new int[] {
			0,1,4, 4,1,5, // outer top
			5,1,2, 2,6,5, // outer right
			2,7,6, 2,3,7, // outer bottom
			3,0,7, 0,4,7, // outer left
			4,5,8, 8,5,9, // mid top
			9,5,6, 6,10,9, // mid right
			6,11,10, 6,7,11, // mid bottom
			7,4,11,11,4,8, // mid left
		};
		/// <summary>
		/// Two triangles over the four outer corners cover the whole screen in popup mode.
		/// </summary>
		private int[] trianglesPopup = new int[] {
			3,0,1, 3,1,2, // full darkness
		};
		private Vector3 outerTopLeft = new Vector3();
		private Vector3 outerTopRight =new Vector3();
		private Vector3 outerBottomRight= new Vector3();
		private Vector3 outerBottomLeft= new Vector3();
		private Vector3 midTopLeft= new Vector3();
		private Vector3 midTopRight= new Vector3();
		private Vector3 midBottomRight= new Vector3();
		private Vector3 midBottomLeft= new Vector3();
		private Vector3 innerTopLeft= new Vector3();
		private Vector3 innerTopRight= new Vector3();
		private Vector3 innerBottomRight= new Vector3();
		private Vector3 innerBottomLeft= new Vector3();

		private float alpha = 0.5f;
		private float gapCoef = 0.1f;

		private bool bPopup;

		private Action Callback;
		private string uiRectGameObjectName;

		/// <summary>
		/// Fetches component references and creates a fresh Mesh on every call; NTutorialComponent
		/// calls it only once, behind its own flag.
		/// </summary>
		public void InitIfNotYet()
		{
			uiRoot = GetComponentInParent<UIRoot>();
			meshFilter = gameObject.GetComponent<MeshFilter>();
			meshCollider = gameObject.GetComponent<MeshCollider>();
			mesh = new Mesh();
		}

		void Update()
		{
			// Bounds are measured relative to the UIRoot, so moving or resizing the target also
			// triggers a rebuild, not only a screen resize.
			if (
					lastScreenHeight != Screen.height || 
					lastScreenWidth != Screen.width ||
					(uiRect != null && lastBounds != NGUIMath.CalculateRelativeWidgetBounds(uiRoot.transform, uiRect.transform))
			)
			{
				lastScreenHeight = Screen.height;
				lastScreenWidth = Screen.width;

				if (uiRect != null)
				{
					lastBounds = NGUIMath.CalculateRelativeWidgetBounds(uiRoot.transform, uiRect.transform);	
				}

				UpdateMesh();
			}

			// uiRect compares equal to null once its Unity object is destroyed, so in framed mode
			// the target is looked up again by name and its callback re-added.
			if (!bPopup && uiRect == null)
			{
				var targetObject = GameObject.Find(this.uiRectGameObjectName);
				if (targetObject != null)
				{
					uiRect = targetObject.GetComponent<UIRect>();

					AddCallbackFor(targetObject, this.Callback);

					UpdateMesh();
				}
			}
		}

		internal void UpdateDarknessAlpha(float alpha)
		{
			this.alpha = alpha;
			UpdateMesh();
		}

		internal void ShowDarknessForPopup(float alpha)
		{
			this.alpha = alpha;
			bPopup = true;

			gameObject.SetActive(true);
			gameObjectArrow.SetActive(false);
			UpdateMesh();
		}

		// gapCoef - when multiplied by uiRoot.activeHeight defines width of a frame around highlighted ui element
		internal void ShowDarknessFor(UIRect uiRect,float alpha, float gapCoef, Action Callback)
		{
			Debug.Log("NTutorialDarkness :: ShowDarknessFor " + uiRect);

			this.uiRect = uiRect;
			this.Callback = Callback;
			this.uiRectGameObjectName = uiRect.gameObject.name;
			this.alpha = alpha;
			this.gapCoef = gapCoef;
			this.bPopup = false;

			AddCallbackFor(uiRect.gameObject, Callback);

			gameObject.SetActive(true);
			gameObjectArrow.SetActive(true);
			UpdateMesh();
		}

		private void AddCallbackFor(GameObject gameObject, Action Callback)
		{
			var uiButton = gameObject.GetComponent<UIButton>();
			if (uiButton != null)
			{
				// The trailing true registers the NGUI EventDelegate as one-shot, so it is removed
				// after the first click.
				EventDelegate.Add(uiButton.onClick, delegate()
				{

					Debug.Log("uiButton.onClick" + uiButton.onClick.Count);

					if (Callback != null)
					{
						Callback();
					}

				}, true);
			}
		}

		internal void HideDarkness()
		{
			gameObject.SetActive(false);
			gameObjectArrow.SetActive(false);
		}

		private void UpdateMesh()
		{
			// Worked: activeHeight 720 on a 1920x1080 screen gives halfHeight 360, halfWidth 640,
			// and with gapCoef 0.1 a gap of 72. The mesh lies in the x/z plane, with z carrying
			// the UI's y.
			float halfHeight = uiRoot.activeHeight/2f;
			float halfWidth = halfHeight * Screen.width/Screen.height;
			float gap = uiRoot.activeHeight * this.gapCoef;

			outerTopLeft.Set(-halfWidth,0,halfHeight);
			outerTopRight.Set(halfWidth,0,halfHeight);
			outerBottomRight.Set(halfWidth,0,-halfHeight);
			outerBottomLeft.Set(-halfWidth,0,-halfHeight);

			// Inner and mid corners are only recomputed when framing a target.
			if (uiRect != null && bPopup == false)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds (uiRoot.transform, uiRect.transform);
				innerTopLeft.Set(bounds.center.x - bounds.extents.x,0,bounds.center.y + bounds.extents.y);
				innerTopRight.Set(bounds.center.x + bounds.extents.x,0,bounds.center.y + bounds.extents.y);
				innerBottomRight.Set(bounds.center.x + bounds.extents.x,0,bounds.center.y - bounds.extents.y);
				innerBottomLeft.Set(bounds.center.x - bounds.extents.x,0,bounds.center.y - bounds.extents.y);

				midTopLeft.Set(innerTopLeft.x - gap, 0, innerTopLeft.z + gap);
				midTopRight.Set(innerTopRight.x + gap, 0, innerTopRight.z + gap);
				midBottomRight.Set(innerBottomRight.x + gap, 0, innerBottomRight.z - gap);
				midBottomLeft.Set(innerBottomLeft.x - gap, 0, innerBottomLeft.z - gap);

				//Fix ugly shapes when outer/mid/inner not ordered correct
				if (outerTopLeft.x > midTopLeft.x)
					outerTopLeft.x = midTopLeft.x;
				if (outerTopLeft.z < midTopLeft.z)
					outerTopLeft.z = midTopLeft.z;

				if (outerTopRight.x < midTopRight.x)
					outerTopRight.x = midTopRight.x;
				if (outerTopRight.z < midTopRight.z)
					outerTopRight.z = midTopRight.z;

				if (outerBottomRight.x < midBottomRight.x)
					outerBottomRight.x = midBottomRight.x;
				if (outerBottomRight.z > midBottomRight.z)
					outerBottomRight.z = midBottomRight.z;

				if (outerBottomLeft.x > midBottomLeft.x)
					outerBottomLeft.x = midBottomLeft.x;
				if (outerBottomLeft.z > midBottomLeft.z)
					outerBottomLeft.z = midBottomLeft.z;

				UpdateArrowPosition(bounds, halfWidth, halfHeight);
			}

			Vector3[] newVertices;
			if (bPopup)
			{
				newVertices = new Vector3[] {outerTopLeft,outerTopRight,outerBottomRight,outerBottomLeft};
			}
			else
			{
				newVertices = new Vector3[] {outerTopLeft,outerTopRight,outerBottomRight,outerBottomLeft, midTopLeft, midTopRight, midBottomRight, midBottomLeft, innerTopLeft,innerTopRight,innerBottomRight,innerBottomLeft};	
			}
			// Clearing before assigning vertices keeps old triangle indices from pointing past a
			// shorter array, e.g. when switching from 12 vertices to 4.
			mesh.Clear();
			mesh.vertices = newVertices;
			mesh.triangles = bPopup ? this.trianglesPopup : this.triangles;

			// setup different alpha for transparent / opaque parts
			var cs = new Color[newVertices.Length];
			for (int i = 0; i < cs.Length; i++)
			{
				// The last four vertices are the inner corners. In framed mode indices 8–11 get
				// alpha 0, so the dark fades out across the mid ring. In popup mode all four
				// vertices keep the full alpha.
				cs[i] = new Color(0, 0, 0, i < cs.Length - 4 || this.bPopup ? alpha : 0);
			}

			mesh.colors = cs;

			// Setting the collider mesh to null first makes it take up the rebuilt mesh, even
			// though it is the same instance.
			meshCollider.sharedMesh = null;
			meshCollider.sharedMesh = mesh;
			meshFilter.mesh = mesh;

		}

		/// <summary>
		/// Places the arrow by the target's centre. Above 60% of half height it sits 70 units below
		/// the target at 90°. Below −50% it sits 70 units above at 270°. Otherwise it sits 80 units
		/// to the side facing the screen centre. Worked: with halfHeight 360 and a centre y of 250
		/// (more than 216), the arrow goes under the target.
		/// </summary>
		private void UpdateArrowPosition(Bounds bounds, float halfWidth, float halfHeight)
		{

			if (bounds.center.y > halfHeight * 0.6f)
			{
				gameObjectArrow.transform.localEulerAngles = new Vector3(0,0,90);
				gameObjectArrow.transform.localPosition = new Vector3(bounds.center.x,bounds.center.y - bounds.extents.y - 70);
			}
			else if (bounds.center.y < - halfHeight * 0.5f)
			{
				gameObjectArrow.transform.localEulerAngles = new Vector3(0,0,90+180);
				gameObjectArrow.transform.localPosition = new Vector3(bounds.center.x,bounds.center.y + bounds.extents.y + 70);
			}
			else if (bounds.center.x > 0)
			{
				gameObjectArrow.transform.localEulerAngles = new Vector3(0,0,0);
				gameObjectArrow.transform.localPosition = new Vector3(bounds.center.x - bounds.extents.x - 80,bounds.center.y);
			}
			else
			{
				gameObjectArrow.transform.localEulerAngles = new Vector3(0,0,180);
				gameObjectArrow.transform.localPosition = new Vector3(bounds.center.x + bounds.extents.x + 80,bounds.center.y);
			}

		}
	}
}
