/*
 * Shows one ship as a UI card. It stretches itself over a parent, spawns the ship's render prefab,
 * and then either hands visual states to a UnitCardFxController (when card params are given) or
 * just stops the prefab's animation. With animation on, the render texture slides in from one side
 * of the window and slides out again before the object goes. Destruction is always deferred to
 * Update through _mustDestroy, which also disposes the controller and finishes any texture tween.
 * InitAndShow must run once before HideAndDestroy, SetState or StartUnlockAnimation.
 */
namespace UI.NWidgets.ShipRenderedCard
{
	using System;
	using Core;
	using Core.Resources.Dynamic;
	using DG.Tweening;
	using QUATELOR.Common;
	using QUATELOR.Common.Deprecated;
	using UnityEngine;

	public class ShipRenderedCard : MonoBehaviour
	{
		[SerializeField] private UIRect _rectOwn;
		[SerializeField] private Transform _transformObjectRender;
		[SerializeField] private UITexture _objectRenderTexture;

		private float _scaleValue;
		private float _animatedValue = 0.5f;
		private bool _isDirty = true;
		private Game.Common.Visual.SceneAmbientChange _sceneAmbientChange;
		private UIWidget _widgetWindow;
		private UnitCardFxController _fxController;
		private ShipCardParams _params;
		private bool _toAnimate;
		private bool _isInited;
		private bool _isShownAnimationNow;
		private bool _isHideAnimationNow;
		private bool _mustDestroy;
		private Tweener _textureTweener;

		/// <summary>
		/// Setting either value only marks the card dirty. HandleWillRenderTexture copies both
		/// values to the material the next time the texture renders.
		/// </summary>
		public float AnimatedValue
		{
			get
			{
				return _animatedValue;
			}

			set
			{
				_animatedValue = value;
				_isDirty = true;
			}
		}

		public float ScaleValue
		{
			get
			{
				return _scaleValue;
			}

			set
			{
				_scaleValue = value;
				_isDirty = true;
			}
		}

		/// <summary>
		/// Without card params, the slides use 0.2 seconds and an OutExpo ease.
		/// </summary>
		private float AnimationTime
		{
			get
			{
				return _params != null ? _params.SwitchTime : 0.2f;
			}
		}

		private Ease AnimationEase
		{
			get
			{
				return _params != null ? _params.SwitchShipEase : Ease.OutExpo;
			}
		}

		public void InitAndShow(
			ShipRenderedCardProvider shipCardProvider,
			bool useDynamicPrefab,
			Transform parentTransform,
			bool toAnimate = false,
			bool fromRight = false,
			UIWidget widgetWindow = null,
			UIBasicSprite.Flip textureFlip = UIBasicSprite.Flip.Nothing,
			ShipCardParams cardParams = null,
			bool showInstant = false,
			Game.Common.Visual.SceneAmbientChange sceneAmbientChange = null)
		{
			// A second call throws, so each card shows one ship for its whole life.
			if (_isInited)
			{
				throw new Exception("NShipRenderedCard :: Is inited yet");
			}

			_isInited = true;
			_sceneAmbientChange = sceneAmbientChange;
			_widgetWindow = widgetWindow;
			_toAnimate = toAnimate;
			_params = cardParams;

			InitParent(parentTransform);
			ShowShip(shipCardProvider, useDynamicPrefab, fromRight, cardParams, showInstant);

			_objectRenderTexture.flip = textureFlip;
		}

		/// <summary>
		/// With animation on and immediate false, the texture slides out and the object is
		/// destroyed after the slide ends. Otherwise destruction happens on the next Update.
		/// </summary>
		public void HideAndDestroy(bool toRight = false, bool immediate = false)
		{
			if (!_isInited)
			{
				throw new Exception("NShipRenderedCard :: HideAndDestroy. Must be inited first");
			}

			if (_toAnimate && !immediate)
			{
				StartHideAnimationAndDestroyAfter(toRight);
			}
			else
			{
				_mustDestroy = true;
			}
		}

		/// <summary>
		/// Both need a controller. One exists only when InitAndShow got card params and the prefab
		/// holds a UIRenderTexture.
		/// </summary>
		public void SetState(ShipViewState state)
		{
			_fxController.SetState(state, false, false);
		}

		public void StartUnlockAnimation()
		{
			_fxController.StartUnlockAnimation();
		}

		private void Update()
		{
			// Kill(true) finishes the texture tween before the object goes. Because the controller
			// is nulled here, the Refresh below does not run for a card being destroyed.
			if (_mustDestroy)
			{
				_mustDestroy = false;

				if (_fxController != null)
				{
					_fxController.Dispose();
					_fxController = null;
				}

				if (_textureTweener != null)
				{
					_textureTweener.Kill(true);
					_textureTweener = null;
				}

				Destroy(gameObject);
			}

			if (_fxController != null)
			{
				_fxController.Refresh();
			}
		}

		private void OnEnable()
		{
			_objectRenderTexture.onRender += HandleWillRenderTexture;
		}

		private void OnDisable()
		{
			_objectRenderTexture.onRender -= HandleWillRenderTexture;
		}

		/// <summary>
		/// Writes happen only when a value changed since the last render, and then the flag is
		/// cleared.
		/// </summary>
		private void HandleWillRenderTexture(Material mat)
		{
			if (!_isDirty)
			{
				return;
			}

			mat.SetFloat("_AnimatedValue", _animatedValue);
			mat.SetFloat("_Scale", _scaleValue);
			_isDirty = false;
		}

		private void InitParent(Transform parentTransform)
		{
			// Left and bottom at fraction 0, right and top at fraction 1, all with zero offsets,
			// make the card fill the parent. After that the anchors update only on enable.
			NAnchorsSeterUtil.SetLeftAnchor(_rectOwn, parentTransform, 0f, 0);
			NAnchorsSeterUtil.SetRightAnchor(_rectOwn, parentTransform, 1f, 0);
			NAnchorsSeterUtil.SetBottomAnchor(_rectOwn, parentTransform, 0f, 0);
			NAnchorsSeterUtil.SetTopAnchor(_rectOwn, parentTransform, 1f, 0);
			_rectOwn.updateAnchors = UIRect.AnchorUpdate.OnEnable;
		}

		private void ShowShip(
			ShipRenderedCardProvider shipRenderedCardProvider,
			bool useDynamicPrefab,
			bool fromRight,
			ShipCardParams cardParams,
			bool showInstant)
		{
			CreateRenderObject(shipRenderedCardProvider, useDynamicPrefab, cardParams, showInstant);
			// showInstant skips the slide even on an animated card.
			if (_toAnimate && !showInstant)
			{
				StartShowAnimation(fromRight);
			}
		}

		private void StartShowAnimation(bool fromRight)
		{
			// The flag is never cleared, so the slide-in runs at most once per card.
			if (!_isShownAnimationNow)
			{
				_isShownAnimationNow = true;

				if (_textureTweener != null)
				{
					_textureTweener.Kill(false);
				}

				Transform target = _objectRenderTexture.transform;
				// Example: with a window 800 wide and fromRight true, the texture starts at x =
				// 800 and tweens to 0. The animated paths therefore need widgetWindow to be passed
				// in.
				target.localPosition = new Vector3((fromRight ? _widgetWindow.width : -_widgetWindow.width), 0f, 0f);
				_textureTweener = DOTween.To(
						() => target.localPosition,
						pos => target.localPosition = pos,
						Vector3.zero,
						AnimationTime)
					.SetAutoKill(true)
					.SetEase(AnimationEase);
			}
		}

		private void StartHideAnimationAndDestroyAfter(bool toRight)
		{
			if (!_isHideAnimationNow)
			{
				_isHideAnimationNow = true;

				// Kill(false) leaves a running slide-in where it is, so the slide-out starts from
				// the current position.
				if (_textureTweener != null)
				{
					_textureTweener.Kill(false);
				}

				if (_fxController != null)
				{
					_fxController.StartHideAnimation(toRight);
				}

				Transform target = _objectRenderTexture.transform;
				Vector3 endValue = new Vector3(toRight ? _widgetWindow.width : -_widgetWindow.width, 0f, 0f);
				// Completion only raises _mustDestroy, and Update does the actual teardown.
				_textureTweener = DOTween.To(() => target.localPosition, pos => target.localPosition = pos, endValue, AnimationTime)
					.SetAutoKill(true)
					.OnComplete(() => { _mustDestroy = true; })
					.SetEase(AnimationEase);
			}
		}

		private void CreateRenderObject(
			ShipRenderedCardProvider shipRenderedCardProvider,
			bool useDynamicPrefab,
			ShipCardParams cardParams,
			bool showInstant)
		{
			string shipPrefabName = useDynamicPrefab ? shipRenderedCardProvider.RtPrefabName : shipRenderedCardProvider.StaticRtPrefabName;
			Core.Resources.Dynamic.MainResources.CreatedResource result = MainApplication.Instance.MainResources.GetAndCreate(_transformObjectRender, shipPrefabName);
			// A failed load throws with the prefab name in the message.
			if (result.Success)
			{
				// Without params, a static card stops the prefab's Animation and gets the ambient
				// change, while an animated one is left as spawned. With params, the controller
				// takes over and also passes the ambient change.
				if (cardParams == null)
				{
					if (!_toAnimate)
					{
						Animation animation = result.Instance.GetComponent<Animation>();
						if (animation != null)
						{
							animation.Stop();
						}

						SetAmbientChange(result.Instance);
					}
				}
				else
				{
					InitFxController(result.Instance, cardParams, showInstant);
				}
			}
			else
			{
				throw new Exception("NShipRenderedCard :: non exist prefab - " + shipPrefabName);
			}
		}

		private void InitFxController(GameObject shipObject, ShipCardParams cardParams, bool showInstant)
		{
			if (_fxController != null)
			{
				_fxController.Dispose();
			}

			UIRenderTexture targetRenderTexture = shipObject.GetComponentInChildren<UIRenderTexture>();
			// Without a UIRenderTexture in the prefab, no controller is built.
			if (targetRenderTexture == null)
			{
				return;
			}

			targetRenderTexture.SceneAmbientChange = _sceneAmbientChange;
			_fxController = new UnitCardFxController(targetRenderTexture, cardParams, _objectRenderTexture, showInstant);
		}

		private void SetAmbientChange(GameObject shipObject)
		{
			UIRenderTexture targetRenderTexture = shipObject.GetComponentInChildren<UIRenderTexture>();
			if (targetRenderTexture == null)
			{
				return;
			}

			targetRenderTexture.SceneAmbientChange = _sceneAmbientChange;
		}
	}
}
