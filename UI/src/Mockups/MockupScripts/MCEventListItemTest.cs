using UnityEngine;

namespace Mockups.MockupScripts {
  /// <summary>
  /// List item of the event transition mockup: each click opens or closes it through the
  /// transition test (the item carries a SizePositionAnimatedFollowWidgetComponent).
  /// </summary>
  public class MCEventListItemTest : MonoBehaviour {
    [SerializeField] private MCEventTransitionTest _transitionTest;

    private bool _opened;

    private void OnClick() {
      _opened = !_opened;
      _transitionTest.Transition(this, _opened);
    }
  }
}
