using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// One tab of a named tab group. Tapping a tab selects it and deselects the others of its group; every change of
    /// selection is reported to the group's state-change handlers as (tab id, selected) and, for the newly selected
    /// tab, through its OnSwitch event as (tab id, group id). A tab joins its group when it wakes up or is warmed up.
    /// </summary>
    public class NAnimatedTab : MonoBehaviour
    {
        private static readonly Dictionary<string, List<NAnimatedTab>> Groups = new Dictionary<string, List<NAnimatedTab>>();
        private static readonly Dictionary<string, Action<int, bool>> StateChangeHandlers = new Dictionary<string, Action<int, bool>>();

        [SerializeField] private string _groupId;
        [SerializeField] private int _id;
        [SerializeField] private UIButton _button;
        [SerializeField] private GameObject _selectedState;
        [SerializeField] private GameObject _deselectedState;
        [SerializeField] private UISprite _icon;

        public QUATELORNotificationCounter NotificationCounter;

        /// <summary>
        /// (tab id, group id) when this tab becomes the selected one of its group.
        /// </summary>
        public event Action<int, string> OnSwitch;

        private bool _registered;
        private string _iconId;
        private EventDelegate _clickDelegate;

        public bool IsSelected { get; private set; }

        public string GroupId
        {
            get { return _groupId; }
            set
            {
                if (_groupId == value)
                {
                    return;
                }

                Unregister();
                _groupId = value;
                Register();
            }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Sprite name of the tab's icon.
        /// </summary>
        public string IconId
        {
            get { return _iconId; }
            set
            {
                _iconId = value;
                if (_icon != null)
                {
                    _icon.spriteName = value;
                }
            }
        }

        public static void SubscribeToStateChange(string groupId, Action<int, bool> handler)
        {
            Action<int, bool> handlers;
            StateChangeHandlers.TryGetValue(groupId, out handlers);
            StateChangeHandlers[groupId] = handlers + handler;
        }

        public static void UnsubscribeToStateChange(string groupId, Action<int, bool> handler)
        {
            Action<int, bool> handlers;
            if (!StateChangeHandlers.TryGetValue(groupId, out handlers))
            {
                return;
            }

            handlers -= handler;
            if (handlers == null)
            {
                StateChangeHandlers.Remove(groupId);
            }
            else
            {
                StateChangeHandlers[groupId] = handlers;
            }
        }

        /// <summary>
        /// Selects the tab with this id in the group; nothing happens if the group has no such tab.
        /// </summary>
        public static void SwitchGroupTabToId(string groupId, int id, bool instantly = false)
        {
            List<NAnimatedTab> tabs;
            if (!Groups.TryGetValue(groupId, out tabs))
            {
                return;
            }

            var tab = tabs.Find(t => t != null && t.Id == id);
            if (tab != null)
            {
                tab.Select(instantly);
            }
        }

        /// <summary>
        /// Id of the group's selected tab, or -1 when none is selected.
        /// </summary>
        public static int GetSelectedIdInGroup(string groupId)
        {
            List<NAnimatedTab> tabs;
            if (!Groups.TryGetValue(groupId, out tabs))
            {
                return -1;
            }

            var tab = tabs.Find(t => t != null && t.IsSelected);
            return tab != null ? tab.Id : -1;
        }

        /// <summary>
        /// Joins the group before the tab is first shown, so a switch can reach it while it is still inactive.
        /// </summary>
        public void WarmUp()
        {
            Register();
        }

        /// <summary>
        /// Makes this the group's selected tab and reports the change.
        /// </summary>
        public void Select(bool instantly = false)
        {
            Register();

            List<NAnimatedTab> tabs;
            if (_groupId != null && Groups.TryGetValue(_groupId, out tabs))
            {
                foreach (var other in tabs.ToArray())
                {
                    if (other != null && other != this && other.IsSelected)
                    {
                        other.Deselect();
                    }
                }
            }

            var wasSelected = IsSelected;
            SetState(true);

            if (wasSelected)
            {
                return;
            }

            RaiseStateChange(true);
            OnSwitch?.Invoke(Id, _groupId);
        }

        public void Deselect()
        {
            if (!IsSelected)
            {
                return;
            }

            SetState(false);
            RaiseStateChange(false);
        }

        /// <summary>
        /// Sets the look and the state without reporting anything.
        /// </summary>
        public void ForceInitSelectState(bool selected)
        {
            Register();
            SetState(selected);
        }

        protected virtual void Awake()
        {
            Register();
        }

        protected virtual void OnEnable()
        {
            if (_button != null)
            {
                if (_clickDelegate == null)
                {
                    _clickDelegate = new EventDelegate(OnClick);
                }

                if (!_button.onClick.Contains(_clickDelegate))
                {
                    _button.onClick.Add(_clickDelegate);
                }
            }
        }

        protected virtual void OnDisable()
        {
            if (_button != null && _clickDelegate != null)
            {
                _button.onClick.Remove(_clickDelegate);
            }
        }

        protected virtual void OnDestroy()
        {
            Unregister();
        }

        /// <summary>
        /// Pressing the selected tab again reports it as selected once more (for "reload" handling); OnSwitch is not
        /// raised for that.
        /// </summary>
        private void OnClick()
        {
            if (IsSelected)
            {
                RaiseStateChange(true);
                return;
            }

            Select();
        }

        private void SetState(bool selected)
        {
            IsSelected = selected;

            if (_selectedState != null)
            {
                _selectedState.SetActive(selected);
            }

            if (_deselectedState != null)
            {
                _deselectedState.SetActive(!selected);
            }
        }

        private void RaiseStateChange(bool selected)
        {
            Action<int, bool> handlers;
            if (_groupId != null && StateChangeHandlers.TryGetValue(_groupId, out handlers))
            {
                handlers(Id, selected);
            }
        }

        private void Register()
        {
            if (_registered || string.IsNullOrEmpty(_groupId))
            {
                return;
            }

            List<NAnimatedTab> tabs;
            if (!Groups.TryGetValue(_groupId, out tabs))
            {
                tabs = new List<NAnimatedTab>();
                Groups.Add(_groupId, tabs);
            }

            tabs.Add(this);
            _registered = true;
        }

        private void Unregister()
        {
            if (!_registered)
            {
                return;
            }

            List<NAnimatedTab> tabs;
            if (_groupId != null && Groups.TryGetValue(_groupId, out tabs))
            {
                tabs.Remove(this);
                if (tabs.Count == 0)
                {
                    Groups.Remove(_groupId);
                }
            }

            _registered = false;
        }
    }
}
