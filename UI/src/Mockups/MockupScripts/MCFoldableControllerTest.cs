/*
 * Passes a set of animated follow components to a foldable scroll-view controller at start: the
 * serialized list when it has entries, otherwise every active one found in the scene.
 */
using QUATELOR.Widgets;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Mockups.MockupScripts {
  public class MCFoldableControllerTest : MonoBehaviour {
    [SerializeField] private FoldableContentScrollviewController _controller;

    [SerializeField] private SizePositionAnimatedFollowWidgetComponent[] _followComponents;

    private void Start() {
      var components = _followComponents != null && _followComponents.Length > 0 ? _followComponents : Object.FindObjectsOfType<SizePositionAnimatedFollowWidgetComponent>();
      _controller.Activate(components);
    }
  }
}
