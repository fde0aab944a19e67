/*
 * One planet button in the MCC row. It forwards presses of the planet and of its bunker button to
 * callbacks set by the owner, passing the planet stored by Init. The click delegates are made
 * once, added in OnEnable and removed in OnDisable, so a disabled item does not react to clicks.
 * Add and remove use the same two instances.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Items
{
    /// <summary>
    /// One of the player's planets in the MCC planets row: pressing it selects the planet, its bunker button opens
    /// the planet's bunker; the selection mark shows the selected planet.
    /// </summary>
    public class PlanetItem : MonoBehaviour
    {
        [SerializeField] private UIWidget _widgetOwn;
        [SerializeField] private UIButton _planetButton;
        [SerializeField] private UIButton _bunkerButton;
        [SerializeField] private GameObject _selection;

        /// <summary>
        /// Both callbacks start as no-ops. A caller may replace them; a null callback is tolerated
        /// by the null-conditional invoke.
        /// </summary>
        public Action<UserPlanet> OnPlanetSelected = planet => { };
        public Action<UserPlanet> OnBunkerClicked = planet => { };

        private EventDelegate _planetDelegate;
        private EventDelegate _bunkerDelegate;

        public UserPlanet UserPlanet { get; private set; }

        /// <summary>
        /// The widget is looked up on this object once if it is not assigned, then cached in the
        /// field.
        /// </summary>
        public UIWidget WidgetOwn => _widgetOwn != null ? _widgetOwn : (_widgetOwn = GetComponent<UIWidget>());

        public Transform TransformWidgetOwn => WidgetOwn.transform;

        public void Init(UserPlanet userPlanet, bool selected)
        {
            UserPlanet = userPlanet;
            UpdateSelection(selected);
        }

        public void UpdateSelection(bool selected)
        {
            if (_selection != null)
            {
                _selection.SetActive(selected);
            }
        }

        private void OnEnable()
        {
            // The delegates are created on the first enable only, so OnDisable removes the same
            // instances that were added.
            if (_planetDelegate == null)
            {
                // UserPlanet is read when the click happens, not when the delegate is made, so a
                // later Init still reaches the callback with the current planet.
                _planetDelegate = new EventDelegate(() => OnPlanetSelected?.Invoke(UserPlanet));
                _bunkerDelegate = new EventDelegate(() => OnBunkerClicked?.Invoke(UserPlanet));
            }

            AddClick(_planetButton, _planetDelegate);
            AddClick(_bunkerButton, _bunkerDelegate);
        }

        private void OnDisable()
        {
            if (_planetButton != null)
            {
                _planetButton.onClick.Remove(_planetDelegate);
            }

            if (_bunkerButton != null)
            {
                _bunkerButton.onClick.Remove(_bunkerDelegate);
            }
        }

        private static void AddClick(UIButton button, EventDelegate callback)
        {
            // The Contains check keeps repeated enables from adding the same delegate twice; a
            // missing button is skipped.
            if (button != null && !button.onClick.Contains(callback))
            {
                button.onClick.Add(callback);
            }
        }
    }
}
