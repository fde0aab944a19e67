/*
 * Shows the top league entries by pairing a UI texture with a render object made from a prefab,
 * and places info widgets over each rendered entry. Setup creates the render object on first use
 * and reuses it afterwards. UpdateAnchors turns each slot's viewport position into texture-local
 * coordinates. Show and Hide record whether the render texture should update, and Update keeps it
 * updating only while the texture is visible. Dispose destroys the render object, so the next
 * Setup creates a fresh one.
 */
using System.Collections.Generic;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets {

	public class LeagueTopEntitiesWidget : MonoBehaviour {

		[SerializeField] UITexture _texture;
		[SerializeField] GameObject _topPlayersPrefab;

		[SerializeField] GameObject _anchorTarget;
		[SerializeField] List<UI.NScreens.LeagueScreen.LeagueEntityInfoWidget> _entityInfoWidgets;

		LeagueTopEntitiesRenderObject _renderObject;
		bool _dynamic;

		public void Setup(List<LeagueEntityInfo> topInfos) {
			if (_renderObject == null) {
				_renderObject = Instantiate(_topPlayersPrefab).GetComponent<LeagueTopEntitiesRenderObject>();
			}

			_renderObject.Setup(topInfos, _texture);

			for (var i = 0; i < _entityInfoWidgets.Count; i++) {
				var widget = _entityInfoWidgets[i];
				var status = i < topInfos.Count;

				widget.gameObject.SetActive(status);
				if (!status) continue;

				var entityInfo = topInfos[i];
				widget.Setup(entityInfo);
			}
		}

		public void UpdateAnchors() {
			if (_renderObject == null) return;

			_texture.UpdateAnchors();

			// Every info widget queries a pivot, so the render object needs at least as many
			// pivots and objects as there are widgets. For example, a texture 400 wide with view.x
			// 0.25 puts the widget at x = 100.
			for (var i = 0; i < _entityInfoWidgets.Count; i++) {
				var view = _renderObject.GetViewportPosition(i);
				var width = _texture.width * view.x;
				var height = _texture.height * view.y;
				var widget = _entityInfoWidgets[i];
				widget.transform.localPosition = new Vector3(width, height, 0);
			}
		}

		public void Show() {
			SetRenderTextureMode(true);
		}

		public void Hide() {
			SetRenderTextureMode(false);
		}

		public void Dispose() {
			if (_renderObject != null) {
				_renderObject.Dispose();
				Destroy(_renderObject.gameObject);
				_renderObject = null;
			}

			_entityInfoWidgets.ForEach(w => w.gameObject.SetActive(false));
		}

		public void SetVerticalOffset(float relativeOffset) {
			if (_renderObject == null) return;
			_renderObject.SetVerticalOffset(relativeOffset);
		}

		void SetRenderTextureMode(bool dynamic) {
			// The mode is stored even without a render object, so Update applies it once Setup has
			// created one.
			_dynamic = dynamic;
			if (_renderObject == null) return;
			_renderObject.Dynamic = _dynamic;
		}

		void Update() {
			if (_renderObject == null) return;
			_renderObject.Dynamic = _dynamic && _texture.isVisible;
		}
	}
}
