/*
 * Lays out a scroll view's items as animated followers of placeholder widgets. Activate takes one
 * pooled or new placeholder per follow component inside the table container. Foldable items get
 * their placeholder through FoldWidgetComponent.Setup, and the others are sized along the scroll
 * axis. Refresh re-lays the table and drives a shared interpolation value from 0 to 1 that every
 * follower reads. Fold presses keep at most one item unfolded and trigger a refresh. Deactivate
 * detaches the followers, pools all placeholders and unsubscribes.
 */
using System;
using System.Collections.Generic;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Widgets.Tables;
using UnityEngine;

namespace QUATELOR.Widgets
{
	public class FoldableContentScrollviewController : MonoBehaviour
	{
		[SerializeField]
		private NTableWrapper _tableWrapper;
		[SerializeField]
		private NScrollView _scrollView;

		public float AnimationTime = 0.48f;
		public Ease AnimationEase = Ease.OutExpo;

		public NScrollView ScrollView
		{
			get { return _scrollView; }
		}

		private SizePositionAnimatedFollowWidgetComponent[] _followComponents;
		private FoldWidgetComponent[] _folders;
		private DG.Tweening.Tween _tween;

		/// <summary>
		/// Activate deactivates first when this is set, and Deactivate returns early when it is
		/// not.
		/// </summary>
		private bool _isActive;

		/// <summary>
		/// Placeholders are tracked by position in _usedPlaceholders; released ones are disabled
		/// and queued for reuse rather than destroyed.
		/// </summary>
		private List<UIWidget> _usedPlaceholders = new List<UIWidget>();
		private Queue<UIWidget> _pooledPlaceholders = new Queue<UIWidget>();


		private float _interpolationValue = 1f;

		public void Activate(SizePositionAnimatedFollowWidgetComponent[] followComponents)
		{
			if (_isActive)
			{
				Deactivate();
			}

			_followComponents = followComponents;

			_folders = new FoldWidgetComponent[followComponents.Length];
			// Anchors are refreshed first so the table's size is current before placeholders
			// anchor to it.
			_scrollView.panel.UpdateAnchors();
			_tableWrapper.Widget.UpdateAnchors();
			int count;
			for (count = 0; count < followComponents.Length; count++)
			{
				var followComponent = followComponents[count];
				var placeholder = GetPlaceholder(count);
				var folder = followComponent.GetComponent<FoldWidgetComponent>();

				if (folder != null)
				{
					_folders[count] = folder;

					folder.Setup(placeholder);
				}
				else
				{
					var sourceWidget = followComponent.Widget;
					// Items without a folder keep their own size along the scroll axis; the
					// placeholder's other size comes from its anchors.
					if (_scrollView.canMoveVertically)
						placeholder.SetDimensions(placeholder.width, sourceWidget.height);
					else
						placeholder.SetDimensions(sourceWidget.width, placeholder.height);
				}

				followComponent.Setup(placeholder);
			}

			// count equals followComponents.Length here, so placeholders left from a longer
			// earlier list go back to the pool. Worked: 5 in use and 3 followers sends indices 3
			// and 4 back.
			ReleasePlaceholders(count);

			Refresh(true);

			Subscribe();

			gameObject.SetActive(true);
			_scrollView.OnContentRefreshed(null);
			_isActive = true;
		}

		public void Deactivate()
		{
			if (!_isActive)
				return;

			foreach (var followComponent in _followComponents)
			{
				var folder = followComponent.GetComponent<FoldWidgetComponent>();
				if (folder != null)
				{
					folder.Release();
				}

				followComponent.Setup(null);
			}

			ReleasePlaceholders(0);

			Unsubscribe();

			gameObject.SetActive(false);
			_isActive = false;
		}

		public void Refresh(bool instant = false)
		{
			_tableWrapper.RefreshWithTable();
			_scrollView.RefreshCenteringScript();

			// Killing the previous tween keeps two tweens from writing _interpolationValue at
			// once.
			if (_tween != null)
			{
				_tween.Kill();
				_tween = null;
			}

			// Each follower is checkpointed after the table refresh with the value reset to 0,
			// then updated with values rising to 1.
			_interpolationValue = 0f;
			foreach (var followComponent in _followComponents)
			{
				followComponent.Checkpoint();
			}

			if (instant)
			{
				FinishAnimation();
				return;
			}

			_tween = DG.Tweening.DOTween.To(()=> _interpolationValue, SetInterpolation, 1f, AnimationTime)
				.SetEase(AnimationEase);
		}

		void SetInterpolation(float interpolationValue)
		{
			_interpolationValue = interpolationValue;
			foreach (var followComponent in _followComponents)
			{
				followComponent.UpdateAnimation(interpolationValue);
			}
		}

		void FinishAnimation()
		{
			SetInterpolation(1f);
		}

		#region Placeholders pooling 
		private UIWidget GetPlaceholder(int index)
		{
			// Worked: index 7 gives the name "Placeholder007".
			var placeholderName = "Placeholder" + index.ToString("000");
			if (_pooledPlaceholders.Count > 0)
			{
				var widget = _pooledPlaceholders.Dequeue();
				widget.name = placeholderName;
				widget.cachedGameObject.SetActive(true);
				_usedPlaceholders.Add(widget);
				return widget;
			}

			var placeholderObject = new GameObject(placeholderName);
			placeholderObject.layer = UICamera.mainCamera.gameObject.layer; 
				
			var placeholderTransform = placeholderObject.transform;
			placeholderTransform.SetParent(_tableWrapper.Container.transform);
			placeholderTransform.localScale = Vector3.one;
			placeholderTransform.localRotation = Quaternion.identity;

			var newWidget = placeholderObject.AddComponent<UIWidget>();

			// In a vertical scroll view the placeholder stretches to the wrapper's width and gets
			// its height per item. Otherwise it spans the wrapper's height and gets its width per
			// item.
			newWidget.pivot = UIWidget.Pivot.TopLeft;
			newWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
			if (_scrollView.canMoveVertically)
			{
				newWidget.leftAnchor.Set(_tableWrapper.transform, 0f , 0f);
				newWidget.rightAnchor.Set(_tableWrapper.transform, 1f, 0f);
			}
			else
			{
				newWidget.topAnchor.Set(_tableWrapper.transform, 1f , 0f);
				newWidget.bottomAnchor.Set(_tableWrapper.transform, 0f, 0f);
			}
			
			newWidget.ResetAndUpdateAnchors();

			_usedPlaceholders.Add(newWidget);

			return newWidget;
		}

		private void ReleasePlaceholders(int startingIndex)
		{
			var usedPlaceholdersCount = _usedPlaceholders.Count;
			// Nothing is released when the start index is at or past the end, e.g. Deactivate with
			// no placeholders in use.
			if(startingIndex >= usedPlaceholdersCount)
				return;

			for (int i = startingIndex; i < usedPlaceholdersCount; i++)
			{
				var widget = _usedPlaceholders[i];
				widget.cachedGameObject.SetActive(false);
				_pooledPlaceholders.Enqueue(widget);
			}

			_usedPlaceholders.RemoveRange(startingIndex, usedPlaceholdersCount - startingIndex);
		}
		#endregion

		private void Subscribe()
		{
			if(_folders == null)
				return;
			
			foreach (var folder in _folders)
			{
				if (folder == null)
					continue;
				
				folder.OnFoldPressed.Subscribe(FoldPressed);
			}
		}

		private void Unsubscribe()
		{
			if(_folders == null)
				return;
			
			foreach (var folder in _folders)
			{
				if (folder == null)
					continue;
				
				folder.OnFoldPressed.Del(FoldPressed);
			}
		}

		private void FoldPressed(FoldWidgetComponent folder, bool instant)
		{
			//only one allowed to be unfolded at the same time
			if (!folder.IsFolded)
			{
				//fold the others
				foreach (var otherFolder in _folders)
				{
					if(otherFolder == folder || otherFolder == null)
						continue;
					
					otherFolder.SetFold(true, instant:true, wrapButtonInstant:false);
				}
			}
			else
			{
				// When the item was folded, the scroll view is asked to bring its content back
				// into view before the relayout.
				_scrollView.OnScrollBackToContentAfterContentChange();
			}

			// The flag from OnFoldPressed picks an instant or tweened relayout. The other folders
			// were folded through the three-argument SetFold, which does not publish
			// OnFoldPressed, so they trigger no further refresh.
			Refresh(instant);
		}
	}
}
