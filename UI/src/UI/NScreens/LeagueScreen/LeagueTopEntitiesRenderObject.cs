/*
 * Draws the top league entries as 3D objects into a render texture that a UI texture displays.
 * Setup pairs each slot index with one entry and turns on that slot's object, number and
 * indicator. It then fills the slot with a corporation flag, an avatar downloaded from a URL, or
 * the default texture. Downloaded textures are kept so Dispose can destroy them. SetVerticalOffset
 * moves and re-aims the camera and redraws the texture. GetViewportPosition projects each slot's
 * pivot so UI labels can be placed over the rendered objects.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using DG.Tweening;
using Game.LocalMode.Behaviour.Buildings;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen {

	public class LeagueTopEntitiesRenderObject : BaseRenderObject {

		[SerializeField] Camera _camera;
		[SerializeField] Texture _defaultTexture;

		[SerializeField] Rect _viewportRect;

		[SerializeField]
		List<Vector3> _pivots;

		[SerializeField]
		List<Transform> _topObjects;

		[SerializeField]
		List<GameObject> _topNumbers;

		[SerializeField]
		List<GameObject> _topIndicators;

		[SerializeField]
		List<FlagVisuals> _flags;

		[SerializeField]
		List<Renderer> _avatarRenderers;

		[SerializeField] Vector2 _cameraVerticalRange;
		[SerializeField] Transform _lookAtPivot;

		/// <summary>
		/// Only textures that downloaded without error are added here; this object owns them and
		/// destroys them in Dispose.
		/// </summary>
		List<Texture> _loadedAvatars = new List<Texture>();

		public bool Dynamic {
			get => RenderTexture.dynamic;
			set => RenderTexture.dynamic = value;
		}

		public Vector2 GetViewportPosition(int pivotIndex) {
			// The pivot is local to the slot's object, so it is first converted to world space. It
			// is then converted to viewport space, which runs 0..1 across the camera rect; the z
			// depth is dropped in the Vector2 return.
			var point = _topObjects[pivotIndex].TransformPoint(_pivots[pivotIndex]);
			var view = _camera.WorldToViewportPoint(point);
			return view;
		}

		public void Setup(List<LeagueEntityInfo> entityInfos, UITexture targetTexture) {
			RenderTexture.uiTexture = targetTexture;

			// _topNumbers and _topIndicators are indexed in parallel with _topObjects, so they
			// need at least as many entries. Slots past the entry count are hidden. For example,
			// two entries and three slots leave slot 2 hidden and skipped.
			for (var i = 0; i < _topObjects.Count; i++) {
				var status = i < entityInfos.Count;

				_topObjects[i].gameObject.SetActive(status);
				_topNumbers[i].SetActive(status);
				_topIndicators[i].SetActive(status);

				if (!status) continue;

				var entityInfo = entityInfos[i];

				if (entityInfo.IsCorporation) {
					SetFlag(i, entityInfo.Flag);
				}
				else if (!string.IsNullOrEmpty(entityInfo.AvatarUrl)) {
					LoadAvatar(i, entityInfo);
				}
				else {
					SetAvatar(i, null);
				}
			}
		}

		/// <summary>
		/// An index past the flag list or a null flag leaves the slot as it was.
		/// </summary>
		public void SetFlag(int index, CorporationFlag? flag) {
			if (index >= _flags.Count || flag == null) return;
			_flags[index].SetFlag(flag.Value);
		}


		public void Dispose() {
			for (var i = 0; i < _loadedAvatars.Count; i++) {
				Destroy(_loadedAvatars[i]);
			}

			_loadedAvatars.Clear();
		}

		public void SetVerticalOffset(float relativeOffset) {
			relativeOffset = Mathf.Clamp(relativeOffset, float.MinValue, float.MaxValue);
			// A value of 0 gives range.x and 1 gives range.y, and values outside 0..1 extrapolate
			// past the range. For example, with range (2, 6), 0.5 gives y = 4.
			var yOffset = Mathf.LerpUnclamped(_cameraVerticalRange.x, _cameraVerticalRange.y, relativeOffset);
			var pos = _camera.transform.localPosition;
			_camera.transform.localPosition = new Vector3(pos.x, yOffset, pos.z);
			// Re-aims at the pivot after the move, then redraws so the shown texture matches the
			// new camera pose.
			_camera.transform.LookAt(_lookAtPivot);

			RenderTexture.UpdateRenderTexture();
		}

		IEnumerator WaitAvatarLoaded(int index, string url) {
			var cachedIndex = index;

			var www = new WWW(url);
			while (!www.isDone) {
				yield return null;
			}

			// On a download error the slot falls back to the default texture.
			if (!string.IsNullOrEmpty(www.error)) {
				SetAvatar(cachedIndex, null);
				www.Dispose();
				yield break;
			}

			var cachedTexture = www.texture;
			cachedTexture.name = "LeagueTop_Texture";
			SetAvatar(cachedIndex, cachedTexture);
			_loadedAvatars.Add(cachedTexture);

			www.Dispose();
		}

		void LoadAvatar(int index, LeagueEntityInfo entityInfo) {
			// The download runs as a coroutine under the application's coroutine manager, tied to
			// this object. The index is passed so the result reaches the right slot.
			MainApplication.Instance.CoroutineManager.StartCoroutine(this, WaitAvatarLoaded(index, entityInfo.AvatarUrl), null);
		}

		void SetAvatar(int index, Texture tex) {
			if (index >= _avatarRenderers.Count) return;
			if (tex == null) tex = _defaultTexture;
			// Reading .material gives this renderer its own material instance, so other slots are
			// not changed. An index past the renderer list is ignored, and a null texture becomes
			// the default.
			_avatarRenderers[index].material.mainTexture = tex;
		}

		void Awake() {
			// The configured viewport rect is applied once, before any projection or render.
			_camera.rect = _viewportRect;
		}
	}
}
