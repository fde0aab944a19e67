/*
 * Renders each masked widget's ContainerMask child through a temporary camera on this object's
 * layer and turns the result into a texture used as _AlphaTex on one or more UITextures. AddMask
 * registers a target by queuing a new MaskItem in the static Items dictionary and moving its mask
 * widget under RenderingScreen at a far-off hidden position; a target whose generated id already
 * exists is attached to that item instead. Update drives each unfinished item across frames:
 * Prepare marks it ready, then Render shows the mask and renders the camera. A post-render
 * coroutine then blits and reads back the image, assigns the texture, destroys the mask and
 * camera, and sets Done.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace QUATELOR.Common.NMasking {
	public class NGUIMaskRenderer : MonoBehaviour	{
		/// <summary>
		/// Static and keyed by MaskItem id; Init replaces both with new empty dictionaries and
		/// OnDestroy sets them to null.
		/// </summary>
		public static Dictionary<string, MaskItem> Items;
		public static Dictionary<string, Texture2D> Textures;

		public Camera CameraPrototype;
		public UIWidget RenderingScreen;

		public Material TextureScaleShader;

		public UITexture DebugTexture;

		private int _renderingLayer;
		/// <summary>
		/// Guards Init, which Awake, Start and AddMask all call, so setup runs once even when a
		/// target's Awake calls AddMask before this component's Awake.
		/// </summary>
		private bool _initialized = false;

		private Vector3 _hiddenPos;
		private Vector3 _shownPos;

		void Awake() {
			Init();
		}

		void Start() {
			Init();
		}

		public void Init() {
			if (_initialized) return;

			_renderingLayer = gameObject.layer;

			if (_renderingLayer == UICamera.mainCamera.gameObject.layer) {
				Debug.LogWarning("MaskRenderer is on a same layer as main UI camera. This won't work. MaskRenderer camera should be on a different layer!");
			}

			CameraPrototype.gameObject.layer = _renderingLayer;
			RenderingScreen.gameObject.layer = _renderingLayer;

			// The camera culls everything except the renderer's own layer; for layer 8 the mask is
			// 1 << 8 = 256.
			CameraPrototype.cullingMask = 1 << _renderingLayer;

			// Masks are parked at the hidden position between renders so they stay out of the
			// camera's view, and are moved to the origin only while being rendered.
			_hiddenPos = new Vector3(-10000.0f, -10000.0f, 0.0f);
			_shownPos = Vector3.zero;

			Textures = new Dictionary<string, Texture2D>();
			Items = new Dictionary<string, MaskItem>();

			_initialized = true;
		}

		public void AddMask(Transform go) {
			Init();

			UITexture uiTexture = go.GetComponent<UITexture>();
			if (uiTexture == null) throw new System.Exception("NGUIMaskRenderer.AddMask(): Can not add a mask because passed game object \"" + go.name + "\" does not have UITexture comonent!");

			// A target whose generated id is already registered reuses that item's render instead
			// of creating a second camera.
			if (Items.ContainsKey(MaskItem.GenerateId(go.GetComponent<UITexture>()))) {
				AddToExisting(go);
				return;
			}

			MaskItem item = new MaskItem();
			item.Target.Add(go);

			Transform maskObject = go.Find("ContainerMask");
			if (!maskObject) {
				Debug.LogWarning("Can not add masked object to queue because child with name \"ContainerMask\" was not found");
				return;
			}

			item.Mask = maskObject.GetComponent<UIWidget>();
			item.Ready = false;
			// Hides the target until ApplyMaskAfterRendering sets alpha back to 1 with the mask in
			// place.
			uiTexture.alpha = 0.0f;

			// Each target gets its own material, so the _AlphaTex set later applies to this target
			// only.
			Material uiMaterial = new Material(uiTexture.shader);
			uiMaterial.mainTexture = uiTexture.mainTexture;
			uiTexture.material = uiMaterial;

			maskObject.parent = RenderingScreen.transform;
			maskObject.localPosition = _hiddenPos;

			SetLayerRecurcively(maskObject.gameObject, _renderingLayer);
			RefreshPanel(maskObject.GetComponent<UIWidget>());

			// Anchors are cleared after reparenting so the widget's position comes from the
			// localPosition values this class sets.
			maskObject.GetComponent<UIWidget>().leftAnchor.target = null;
			maskObject.GetComponent<UIWidget>().bottomAnchor.target = null;
			maskObject.GetComponent<UIWidget>().rightAnchor.target = null;
			maskObject.GetComponent<UIWidget>().topAnchor.target = null;

			// Side of the square read-back texture: for a 300 by 120 mask it is the larger of
			// GetGreatestPowTwo(300) and GetGreatestPowTwo(120).
			item.TextureSize = Mathf.Max(MaskItem.GetGreatestPowTwo(item.Mask.width), MaskItem.GetGreatestPowTwo(item.Mask.height));
			item.Cam = CreateRenderer(item);

			RefreshPanel(GetComponent<UIPanel>());

			Debug.Log("AddMask: " + item.Id + " ! frame:" + Time.frameCount);

			Items.Add(item.Id, item);
		}

		private void AddToExisting(Transform go) {
			UITexture uiTexture = go.GetComponent<UITexture>();
			string id = MaskItem.GenerateId(uiTexture);

			// The target is added even if the item has not finished rendering, because
			// ApplyMaskAfterRendering assigns the texture to every target in this list.
			Items[id].Target.Add(go);

			Material uiMaterial = new Material(uiTexture.shader);
			uiMaterial.mainTexture = uiTexture.mainTexture;
			uiTexture.material = uiMaterial;
			uiTexture.material.SetTexture("_AlphaTex", Items[id].ResulTexture);
			if (uiTexture.drawCall != null) uiTexture.drawCall.dynamicMaterial.SetTexture("_AlphaTex", Items[id].ResulTexture);
			uiTexture.SetDirty();

			Transform maskObject = go.Find("ContainerMask");
			// The item's own mask widget is used, so this target's ContainerMask child is not
			// needed.
			if (maskObject) Destroy(maskObject.gameObject);

			Debug.Log("AddToExisting: " + id);
		}

		private void Update() {
			// Only items with Done false are visited; a new item is prepared on one frame and
			// rendered on a later one.
			var items = from pair in Items where pair.Value.Done == false select pair;
			foreach (KeyValuePair<string, MaskItem> item in items) {
				if (item.Value.Ready == false) {
					Debug.Log("Mask " + item.Key + " prepearing... frame:" + Time.frameCount);
					Prepare(item.Key);
				} else {
					Debug.Log("Mask " + item.Key + " ready! frame:" + Time.frameCount);
					Render(item.Key);
				}
			}
		}

		private void Prepare(string itemKey) {
			Debug.Log("Prepare >>>> " + itemKey);

			if (!Items.ContainsKey(itemKey))
			{
				Debug.LogWarning("Can not find mask in Items dictionary with id: " + itemKey);
				return;
			}

			MaskItem item = Items[itemKey];
			item.Ready = true;

			Debug.Log("Prepare <<<< " + itemKey);
		}

		private void Render(string itemKey) {
			Debug.Log("Render >>>> " + itemKey);

			if (!Items.ContainsKey(itemKey))
			{
				Debug.LogWarning("Can not find mask in Items dictionary with id: " + itemKey);
				return;
			}

			MaskItem item = Items[itemKey];

			item.Mask.transform.localPosition = _shownPos;
			SetLayerRecurcively(item.Mask.gameObject, _renderingLayer);
			RefreshPanel(item.Mask);

			// StartCoroutine runs the coroutine up to its first yield immediately, so the
			// temporary render texture is already the camera target when Cam.Render runs below.
			DoPrepareMaskForRendering(item.Cam);

			// The handler unsubscribes itself when it runs, so each render adds and removes one
			// subscription.
			item.CamEvents.OnPostRenderHandler += DoApplyMaskAfterRendering;
			item.Cam.enabled = true;
			item.Cam.Render();

			Debug.Log("Render <<<< " + itemKey);
		}

		private void DoPrepareMaskForRendering(Camera cam) {
			StartCoroutine(PrepareMaskForRendering(cam));
		}

		private IEnumerator PrepareMaskForRendering(Camera cam) {
			MaskItem maskItem = Items[FindMaskItemByCam(cam)];
			Debug.Log("PrepareMaskForRendering >>>> " + maskItem.Id);
			maskItem.Mask.transform.localPosition = _shownPos;
			SetLayerRecurcively(maskItem.Mask.gameObject, _renderingLayer);
			RefreshPanel(maskItem.Mask);

			// Sized to the prototype camera's pixel size; ApplyMaskAfterRendering releases it with
			// ReleaseTemporary.
			RenderTexture tmpRenderTexture = RenderTexture.GetTemporary(CameraPrototype.pixelWidth, CameraPrototype.pixelHeight);
			tmpRenderTexture.Create();
			tmpRenderTexture.name = "TempRT1_" + maskItem.Id;
			tmpRenderTexture.MarkRestoreExpected();
			maskItem.Cam.targetTexture = tmpRenderTexture;

			Debug.Log("PrepareMaskForRendering <<<< " + maskItem.Id);

			yield return null;
		}

		private void DoApplyMaskAfterRendering(Camera cam) {
			StartCoroutine(ApplyMaskAfterRendering(cam));
		}

		private IEnumerator ApplyMaskAfterRendering(Camera cam) {
			MaskItem maskItem = Items[FindMaskItemByCam(cam)];
			Debug.Log("ApplyMaskAfterRendering >>>> " + maskItem.Id + " | " + maskItem.Cam.targetTexture);
			maskItem.CamEvents.OnPostRenderHandler -= DoApplyMaskAfterRendering;

			RenderTexture tmpRenderTexture = maskItem.Cam.targetTexture;
			maskItem.Cam.targetTexture = tmpRenderTexture;

			RenderTexture.active = tmpRenderTexture;
			RenderTexture newRT = RenderTexture.GetTemporary(maskItem.TextureSize, maskItem.TextureSize);
			newRT.Create();
			newRT.name = "TempRT1_" + maskItem.Id;
			newRT.MarkRestoreExpected();
			newRT.name = "MaskRT_" + maskItem.Id;

			if (DebugTexture != null) DebugTexture.mainTexture = tmpRenderTexture;

			// Scale is mask size over render size, corrected by render width over screen width.
			// For a 1024-wide render, a 256-wide mask and a 1024-wide screen, the x scale is 0.25,
			// so the blit samples only the mask's part of the frame.
			Vector2 scale = new Vector2(1.0f / ((float)tmpRenderTexture.width / maskItem.Mask.width), 1.0f / ((float)tmpRenderTexture.height / maskItem.Mask.height));
			TextureScaleShader.mainTextureScale = scale * (((float)tmpRenderTexture.width) / RenderingScreen.width);
			Graphics.Blit(tmpRenderTexture, newRT, TextureScaleShader, 0);

			Texture2D _tex = new Texture2D(MaskItem.GetGreatestPowTwo(newRT.width), MaskItem.GetGreatestPowTwo(newRT.height), TextureFormat.ARGB32, false);
			// ReadPixels copies from the active render texture, so newRT must be active here.
			RenderTexture.active = newRT;
			_tex.wrapMode = TextureWrapMode.Clamp;
			_tex.filterMode = FilterMode.Bilinear;
			_tex.ReadPixels(new Rect(0, 0, newRT.width, newRT.height), 0, 0, false);
			_tex.Apply();

			RenderTexture.active = null;
			maskItem.Cam.targetTexture = null;
			RenderTexture.ReleaseTemporary(newRT);
			RenderTexture.ReleaseTemporary(tmpRenderTexture);

			_tex.name = "MaskTex_" + maskItem.Id;

			// Set mask texture for all targets using this mask

			foreach (Transform t in maskItem.Target) {
				UITexture uiTexture = t.GetComponent<UITexture>();
				uiTexture.alpha = 1.0f;
				uiTexture.material.SetTexture("_AlphaTex", _tex);
				if (uiTexture.drawCall != null) uiTexture.drawCall.dynamicMaterial.SetTexture("_AlphaTex", _tex);
				uiTexture.SetDirty();
			}

			maskItem.ResulTexture = _tex;

			maskItem.Cam.enabled = false;

			maskItem.Mask.transform.localPosition = _hiddenPos;
			SetLayerRecurcively(maskItem.Mask.gameObject, _renderingLayer);
			RefreshPanel(maskItem.Mask);

			// Keyed by item id like Items; Dictionary.Add throws if the id is already present.
			Textures.Add(maskItem.Id, _tex);

			// All Done
			maskItem.Done = true;
			// Done is set before the mask and camera are destroyed so Update stops selecting this
			// item.
			Destroy(maskItem.Mask.gameObject);
			Destroy(maskItem.Cam.gameObject);

			Debug.Log("ApplyMaskAfterRendering <<<< " + maskItem.Id);
			yield return null;
		}

		private Camera CreateRenderer(MaskItem item) {
			GameObject go = new GameObject("tmpCam_" + item.Id);
			go.transform.parent = UIRoot.list[0].transform;
			Camera cam = go.AddComponent<Camera>();

			// Copies settings such as culling mask and clear flags from the prototype; the camera
			// then stays disabled until Render enables it for one explicit Render call.
			cam.CopyFrom(CameraPrototype);

			cam.enabled = false;

			// Provides the OnPostRenderHandler event that Render subscribes to.
			go.AddComponent<CameraEvents>();

			go.transform.localPosition = Vector3.zero;

			return cam;
		}

		private string FindMaskItemByCam(Camera cam) {
			// Linear scan; returns null when no item owns this camera.
			return (from pair in Items where pair.Value.Cam == cam select pair.Key).FirstOrDefault();
		}

		/// <summary>
		/// In the editor the Saved folder sits in the parent of the data path; in a player it sits
		/// one directory above that parent.
		/// </summary>
		private void WriteDebugImage(MaskItem miItem, Texture2D frame) {
			string fileName = "frame_" + miItem.Id + ".png";

			string projectDirectory;
			if (Application.isEditor) {
				projectDirectory = Directory.GetParent(Application.dataPath).ToString();
			} else {
				projectDirectory = Directory.GetParent(Application.dataPath).Parent.ToString();
			}

			byte[] bytes = frame.EncodeToPNG();
			FileStream fileStream = File.Open(projectDirectory + "/Saved/" + fileName, FileMode.Create);
			BinaryWriter bw = new BinaryWriter(fileStream);
			bw.Write(bytes);

			Debug.LogWarning(">>>>>>>>>>>>>>>>>>" + projectDirectory);
			fileStream.Close();
		}

		private void SetLayerRecurcively(GameObject go, int layer) {
			NGUITools.SetLayer(go, layer);
			NGUITools.MarkParentAsChanged(go);
			if (go.GetComponent<UIWidget>()) {
				go.GetComponent<UIWidget>().SetDirty();
				NGUITools.MarkParentAsChanged(go);
			}

			// This loop covers direct children only.
			foreach (Transform t in go.transform) {
				NGUITools.SetLayer(t.gameObject, layer);
				if (t.gameObject.GetComponent<UIWidget>()) {
					t.gameObject.GetComponent<UIWidget>().SetDirty();
					NGUITools.MarkParentAsChanged(t.gameObject);
				}
			}
		}

		private void RefreshPanel(UIWidget w) {
			if (!w.panel) return;
			w.panel.Refresh();
		}

		private void RefreshPanel(UIPanel p) {
			if (!p) return;
			p.Refresh();
		}

		/// <summary>
		/// Clears and nulls the static dictionaries, so another Init must create them again before
		/// Items is used.
		/// </summary>
		private void OnDestroy() {
			Textures.Clear();
			Items.Clear();
			Textures = null;
			Items = null;
		}
	}
}
