/*
 * Runs a mockup open/close transition for a list item. Transition captures follower positions,
 * moves the scroll view and swaps the item's placeholder, then tweens a 0-to-1 value that
 * UpdateAnimation feeds to every follower while fading all but the chosen one. Refreshing swaps
 * between two show/hide views over content A and B and repoints the scroll bounds, and the refresh
 * buttons call it too. OnEnable must run first, since it sets up the followers and caches the drag
 * components that Transition toggles.
 */
using System;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Mockups.MockupScripts {
  public class MCEventTransitionTest : MonoBehaviour {
    [SerializeField] private GameObject _list;
    [SerializeField] private Transform  _parentStateA;
    [SerializeField] private Transform  _parentStateB;

    [SerializeField]
    private SizePositionAnimatedFollowWidgetComponent[] _followers;

    [SerializeField]
    private UIWidget[] _targets;
    [SerializeField] private UIWidget _targetA;

    [SerializeField]                       private NScrollView                        _scrollView;
    [SerializeField]                       private NScrollView                        _scrollViewContent;
    [SerializeField]                       private AlphaShowHideAnimationWidget                 _scrollViewShowHide;
    [SerializeField]                       private AlphaShowHideAnimationWidget                 _scrollViewShowHideB;
    [SerializeField]                       private UIWidget                           _contentA;
    [SerializeField]                       private UIWidget                           _contentB;
    [SerializeField]                       private float                              _time = 0.45f;
    [SerializeField]                       private Ease                               _ease = Ease.OutExpo;

    [SerializeField]
    private UIButton[] _buttonsRefresh;
    
    [SerializeField]
    private NWrapContent _wrapContent;

    /// <summary>
    /// Current transition tween, finished and dropped at the start of each Transition.
    /// </summary>
    private Tween _tween;
    /// <summary>
    /// Transition progress from 0 to 1; the tween's getter reads it and UpdateAnimation writes it.
    /// </summary>
    private float _interpolator;
    /// <summary>
    /// True while the content-A view is the chosen one; Refreshing flips it on each call.
    /// </summary>
    private bool _stateInside = true;
    /// <summary>
    /// Follower kept fully opaque during fades; an opening Transition sets it and the closing one
    /// reuses it.
    /// </summary>
    private SizePositionAnimatedFollowWidgetComponent _selectedFollower = null;
    private bool _state = false;
    private const bool StateInsideDefault = true;
    
    private UIDragScrollView[] _drags;

    private void OnEnable() {
      // Matches the 50 that Refreshing passes to RefreshSize when it switches to content B.
      _wrapContent.MaxIndex = 50;
      
      // Followers and targets are paired by index, so _followers needs at least as many entries as
      // _targets.
      for (int i = 0; i < _targets.Length; i++) {
        _followers[i].Setup(_targets[i]);
      }
      
      // Includes inactive children; Transition turns these drags off while an item is open.
      _drags = _parentStateA.GetComponentsInChildren<UIDragScrollView>(true);

      foreach (var buttons in _buttonsRefresh) {
        // Each refresh button triggers the same A/B view swap that Transition uses.
        buttons.onClick.AddIfNotPresent(Refreshing);
      }
    }

    public void Transition(MCEventListItemTest item, bool state) {
      if (_tween != null) {
        // Kill(true) completes the old tween first, so its final UpdateAnimation(1) runs before
        // the new transition begins.
        _tween.Kill(true);
        _tween = null;
      }

      // Positions are taken before the scroll view and placeholder change and put back below, so
      // Checkpoint and the animation start from where the followers were on screen.
      var poses = new Vector3[_followers.Length];
      
      for (int i = 0; i < _followers.Length; i++) {
        poses[i] = _followers[i].transform.position;
      }

      
      // Opening turns off the panel clamp and spring and saves the scroll position for the closing
      // call to restore, then centres on the item's placeholder.
      if (state) {
        _scrollView.restrictWithinPanel = false;
        _scrollView.DisableSpring();
        _scrollView.SavePosition();
        _scrollView.CenterOnWidget(item.GetComponent<SizePositionAnimatedFollowWidgetComponent>().PlaceholderWidget,
          true, new Vector2(22, 0), 
          false, UIWidget.Pivot.TopLeft, 8.0f);
      } else {
        _scrollView.restrictWithinPanel = true;
        _scrollView.RestorePosition(true, true);
      }

      
      var selectedFollower = item.GetComponent<SizePositionAnimatedFollowWidgetComponent>();
      selectedFollower.Widget.alpha = 1.0f;
      
      _state = state;
      
      // Refreshing flips this to true, so each transition switches to the content-A view.
      _stateInside = false;
      
      Refreshing();

      if (state) {
        selectedFollower.SetPlaceholderOverride(_targetA);
        _selectedFollower = selectedFollower;
      } else {
        // Needs an earlier opening call, which stored in _selectedFollower the follower whose
        // override is released here.
        _selectedFollower.ReleasePlaceholderOverride();
      }
      
      for (int i = 0; i < _followers.Length; i++) {
        _followers[i].transform.position = poses[i];
      }
      
      foreach (var followerComponent in _followers) {
        followerComponent.Checkpoint();
      }

      // Resets _interpolator to 0, so the new tween runs from 0 to 1 even after a completed kill
      // left it at 1.
      UpdateAnimation(0);
      
      _tween = DOTween
        .To(() => _interpolator, UpdateAnimation, 1.0f, _time)
        .SetEase(_ease);

      if (state) {
        if (_stateInside) {
          _scrollViewShowHide.Show();
        }
        else {
          _scrollViewShowHideB.Show();
        }
      }
      
      _parentStateB.gameObject.SetActive(state);
      
      // While an item is open, the list drags under state A are disabled.
      foreach (var drag in _drags) {
        drag.enabled = !state;
      }
    }

    /// <summary>
    /// Example: at value 0.25 an opening transition sets the other followers to alpha 0.75 and a
    /// closing one sets 0.25; the selected follower keeps the alpha 1 that Transition gave it.
    /// </summary>
    private void UpdateAnimation(float value) {
      _interpolator = value;
      
      foreach (var follower in _followers) {
        follower.UpdateAnimation(value);
        if (follower == _selectedFollower) {
          continue;
        }
        follower.Widget.alpha = _state ? 1.0f - value : value;
      }
    }

    private void Refreshing() {
      // The hide duration is set to 0.4 before any Hide call below.
      _scrollViewShowHide.HideTime = 0.4f;
      
      _stateInside = !_stateInside;

      if (_stateInside) {
        _scrollViewShowHide.gameObject.SetActive(true);
        // The incoming view starts at alpha 0, so it stays invisible until Show runs.
        _scrollViewShowHide.GetComponent<UIWidget>().alpha = 0.0f;
        // If the outgoing view is visible, the bounds change and Show wait for its Hide callback;
        // otherwise the swap happens at once.
        if (_scrollViewShowHideB.gameObject.activeInHierarchy) {
          _scrollViewShowHideB.Hide(() => {
            _scrollViewShowHideB.gameObject.SetActive(false);
            _scrollViewContent.SetForcedBoundsWidget(_contentA);
            _scrollViewContent.OnContentRefreshed();
            _scrollViewShowHide.GetComponent<UIWidget>().UpdateAnchors();
            _scrollViewShowHide.Show();
          });
        }
        else {
          _scrollViewShowHideB.gameObject.SetActive(false);
          _scrollViewContent.SetForcedBoundsWidget(_contentA);
          _scrollViewContent.OnContentRefreshed();
          _scrollViewShowHide.GetComponent<UIWidget>().UpdateAnchors();
          _scrollViewShowHide.Show();
        }
      }
      else {
        _scrollViewShowHideB.gameObject.SetActive(true);
        _scrollViewShowHideB.GetComponent<UIWidget>().alpha = 0.0f;
        if (_scrollViewShowHide.gameObject.activeInHierarchy) {
          _scrollViewShowHide.Hide(() => {
            _scrollViewShowHide.gameObject.SetActive(false);
            _scrollViewContent.SetForcedBoundsWidget(_contentB);
            // After an animated hide, content B is resized through the wrap content instead of
            // being refreshed and re-anchored as in the immediate path.
            _wrapContent.RefreshSize(50);
            _scrollViewShowHideB.Show();
          });
        }
        else {
          _scrollViewShowHide.gameObject.SetActive(false);
          _scrollViewContent.SetForcedBoundsWidget(_contentB);
          _scrollViewContent.OnContentRefreshed();
          _scrollViewShowHideB.GetComponent<UIWidget>().UpdateAnchors();
          _scrollViewShowHideB.Show();
        }
      }
    }
  }
}
