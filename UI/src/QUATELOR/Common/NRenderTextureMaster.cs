/*
 * Loads content from bundles into a list of NRenderTexture views, shows a spinner while they load,
 * and fades everything in once all have loaded. Activate counts the entries and starts a load for
 * each. Each finished load activates its view and lowers the count, and the last one starts a
 * tween from 0 to 1 that raises Alpha and lowers the spinner's alpha. Subclasses decide what Alpha
 * controls.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SA.Resources;
using UnityEngine;
using Object = UnityEngine.Object;

namespace QUATELOR.Common {
	public abstract class NRenderTextureMaster : MonoBehaviour {
		/// <summary>
		/// Length of the fade-in, in seconds.
		/// </summary>
		private const float FadeTime = 0.8f;

		[SerializeField] private List<RenderTextureData> _renderTexturesData = new List<RenderTextureData>();

		[SerializeField] private UIWidget _loadingSpinner;

		private List<GameObject> _contents = new List<GameObject>();
		/// <summary>
		/// Loads still pending; the fade starts when this reaches zero.
		/// </summary>
		private int _loadingRtCount;
		private bool _isActive;

		public abstract float Alpha { get; set; }
		public List<RenderTextureData> RenderTexturesData => _renderTexturesData;

		public void Activate(List<RenderTextureData> renderTexturesData) {
			// The current set is torn down before the new list is swapped in.
			Deactivate();
			_renderTexturesData = renderTexturesData;
			Activate();
		}

		[ContextMenu("Activate")]
		public void Activate() {
			if (_isActive) {
				Deactivate();
			}

			Alpha = 0f;
			_loadingSpinner.alpha = 1f;
			_loadingSpinner.gameObject.SetActive(true);

			// With an empty list the counter starts at zero and no load ever finishes, so the
			// spinner stays shown and Alpha stays 0.
			_loadingRtCount = _renderTexturesData.Count;

			foreach (RenderTextureData rtData in _renderTexturesData) {
				LoadContent(rtData);
			}

			_isActive = true;
		}

		[ContextMenu("Deactivate")]
		public void Deactivate() {
			if (!_isActive) {
				return;
			}
			// Kills the fade tween by its id without completing it, so its OnComplete does not
			// run.
			DOTween.Kill(this, false);

			foreach (RenderTextureData rtData in _renderTexturesData) {
				rtData.RenderTexture.Deactivate();
				// Bundles are unloaded only for entries whose bundle name is not empty.
				if(rtData.BundleName != string.Empty)
				{
					var bundle = ResourceStorage.Instance.GetBundleByResourceName(rtData.BundleName);
					ResourceStorage.Instance.UnLoadBundle(bundle);
				}
			}

			foreach (GameObject content in _contents) {
				if (content == null) {
					continue;
				}

				Destroy(content);
			}

			_contents.Clear();

			_isActive = false;
		}

		/// <summary>
		/// The placer's object becomes the view's Content before loading, so deactivating the view
		/// also destroys it.
		/// </summary>
		public void LoadContent(RenderTextureData rtData) {
			NRenderTexture renderTexture = rtData.RenderTexture;

			renderTexture.Initialize();

			WidgetContentPlacer placer = WidgetContentPlacer.Factory(rtData.BundleName, rtData.ContentPath);

			renderTexture.Content = placer.gameObject;

			_contents.Add(placer.gameObject);

			// Activation waits for the placer's callback; after it, the pending count goes down.
			placer.LoadContent(content => {
				renderTexture.Activate();
				ContentLoadedHandler();
			});
		}

		private void ContentLoadedHandler() {
			_loadingRtCount--;

			if (_loadingRtCount != 0) {
				return;
			}

			var animationValue = 0.0f;
			// The tween's id is this component, which lets Deactivate kill it.
			DOTween
				.To(() => animationValue, value => {
							 animationValue = value;
							 Alpha           = animationValue;
							 _loadingSpinner.alpha = 1 - animationValue;
						 }, 1f, FadeTime)
				.OnComplete(() => {
							 _loadingSpinner.gameObject.SetActive(false);
						 })
				.SetId(this);
		}

		/// <summary>
		/// Serialized pairing of a view with the bundle name and content path to load into it.
		/// </summary>
		[Serializable]
		public class RenderTextureData {
			public NRenderTexture RenderTexture;
			public string BundleName;
			public string ContentPath;

			public RenderTextureData(NRenderTexture renderTexture, string bundleName, string contentPath) {
				RenderTexture = renderTexture;
				BundleName = bundleName;
				ContentPath = contentPath;
			}

			public void Setup(string bundleName, string contentPath) {
				BundleName = bundleName;
				ContentPath = contentPath;
			}
		}
	}
}
