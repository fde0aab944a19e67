/*
 * Drives the messenger main menu, a horizontal scroll view of per-tab content pages tied to a
 * group of animated tabs. Setup points every drag helper at the horizontal view and hooks the
 * centering script. Recenter chooses a tab, and the first Update after each enable lays the pages
 * out, snaps to the chosen page and subscribes to tab changes, which OnDisable undoes. Selecting a
 * tab centers its page; centering a page in turn selects its tab and points the drag helpers at
 * that page's vertical scroll view.
 */
using System.Collections.Generic;
using Core;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
	public class NMessengerMainMenu : MonoBehaviour
	{
		public enum Tab
		{
			Channels,
			Friends
		}

		[SerializeField] private Transform _contentParent;
		[SerializeField] private NScrollView _horizontalScrollView;
		[SerializeField] private UIWidget _scrollViewDragWidget;

		private bool _initialized;
		/// <summary>
		/// Filled by Setup; OnVerticalCentered skips the drag helpers while this is still null.
		/// </summary>
		private List<NDragComplicatedScrollView> _dragScripts;

        private const string TabGroupId = "MSGRMainMenu";

		/// <summary>
		/// Cleared in OnDisable, so the next Update after re-enabling runs the layout pass again.
		/// </summary>
		private bool _centeringAndTabSelectionInitialized;
		private UICenterOnChild _centeringScript;

		/// <summary>
		/// Maps each page under _contentParent to its sibling index, which is also its tab id; a
		/// centered object missing from the map makes the lookup throw.
		/// </summary>
		private readonly Dictionary<Transform, int> _tabsIdByContent = new Dictionary<Transform, int>();
		protected UICenterOnChild CenteringScript
		{
			get
			{
				InitializeCenteringScript();
				return _centeringScript;
			}
		}

		private NAnimatedTab[] AnimatedTabs
		{
			// Fetched fresh on each access, inactive tabs included; array order is taken as tab
			// id.
			get { return GetComponentsInChildren<NAnimatedTab>(true); }
		}

		#region subviews

		private NMessengerScreen _superView;
        protected NMessengerScreen SuperView
        {
            get { return _superView ?? (_superView = this.GetComponentInParent<NMessengerScreen>(true)); }
        }
		#endregion

		/// <summary>
		/// Update centers on child _selectedTabId, so Recenter is expected to set it before the
		/// first Update after enabling.
		/// </summary>
		private int _selectedTabId = -1;

		protected void Awake()
		{
			int i = 0;
			foreach (Transform t in _contentParent)
			{
	            _tabsIdByContent.Add(t, i);
				i++;
			}
		}

		protected void OnDisable()
		{
            NAnimatedTab.UnsubscribeToStateChange(TabGroupId, OnTabChanged);
			_centeringAndTabSelectionInitialized = false;
		}

		public void Setup()
		{
			// Applied on every call, even after the one-time initialization below.
			_horizontalScrollView.ResetPositionOnEnable = false;
			if (_initialized) return;

			_dragScripts = new List<NDragComplicatedScrollView>(GetComponentsInChildren<NDragComplicatedScrollView>(true));
			foreach (NDragComplicatedScrollView drag in _dragScripts)
			{
				drag.HorizontalScrollView = _horizontalScrollView;
			}

			InitializeCenteringScript();
			_initialized = true;
		}

		public void Recenter(Tab tab = Tab.Channels, bool forceInstant = false)
		{
		    _selectedTabId = (int) tab;
			// Only the tab whose index matches is forced selected; Friends gives 1, so tab 1 is on
			// and all others are off.
			int newId = _selectedTabId != -1 ? _selectedTabId : 0;
			NAnimatedTab[] tabs = AnimatedTabs;
			for (int i = 0; i < tabs.Length; i++)
			{
				tabs[i].ForceInitSelectState(i == newId);
			}

			// The pivot follows the tab: 0 left, 1 centre, 2 right; Tab has no member with value
			// 2.
			switch (_selectedTabId)
			{
				case 0:
					_horizontalScrollView.contentPivot = UIWidget.Pivot.TopLeft;
					break;
				case 1:
					_horizontalScrollView.contentPivot = UIWidget.Pivot.Top;
					break;
				case 2:
					_horizontalScrollView.contentPivot = UIWidget.Pivot.TopRight;
					break;
			}
			
			CenteringScript.ForceInitialization();
			CenteringScript.CenterOn(_centeringScript.transform.GetChild(_selectedTabId), true);
		}

		private void RepositionContent()
		{
			// Anchors are refreshed first, each page is then sized to the drag widget, anchors
			// under the centering script are refreshed again against those sizes, and tables are
			// repositioned last.
			UIRect[] tabRects = GetComponentsInChildren<UIRect>(true);
			foreach (UIRect rect in tabRects)
			{
				rect.UpdateAnchors();
			}
			foreach (Transform child in _centeringScript.transform)
			{
				UIWidget wgt = child.GetComponent<UIWidget>();
				wgt.height = _scrollViewDragWidget.height;
				wgt.width = _scrollViewDragWidget.width;
				wgt.Update();
			}
			UIRect[] centeringRects = _centeringScript.GetComponentsInChildren<UIRect>(true);
			foreach (UIRect centerRect in centeringRects)
			{
				centerRect.UpdateAnchors();
			}
			UITable[] contentParentElems = GetComponentsInChildren<UITable>(true);
			foreach (UITable element in contentParentElems)
			{
				element.Reposition();
			}
		}

		protected void Update()
		{
			if (_centeringAndTabSelectionInitialized) return;

			// Called on both sides of the relayout, so the scroll position is reset against the
			// new content as well.
			_horizontalScrollView.ResetPosition();
			RepositionContent();
			_horizontalScrollView.ResetPosition();
			_centeringScript.CenterOn(_centeringScript.transform.GetChild(_selectedTabId), true);
			// Subscribed once per enable cycle, matching the unsubscribe in OnDisable.
			NAnimatedTab.SubscribeToStateChange(TabGroupId, OnTabChanged);

			_centeringAndTabSelectionInitialized = true;
		}

		public void CenterChannels()
		{
			Recenter(Tab.Channels, true);
		}

		public void CenterFriends()
		{
			Recenter(Tab.Friends, true);
		}

        private void OnTabChanged(int tabIndex, bool isSelected)
        {
			// Deselect events and events arriving while this menu is inactive are ignored.
			if (!isActiveAndEnabled || !isSelected) return;

			// A tab index beyond the page count is logged and dropped rather than centered.
			if (_contentParent.childCount <= tabIndex)
			{
                uLogger.Log("Number of tabs is not consistent with number of content scrollviews on Messenger Screen", uLogLevel.ERROR);
                return;
			}

            Transform newVerticalTab = _contentParent.GetChild(tabIndex);
			CenteringScript.CenterOn(newVerticalTab, false);
            SuperView.OnTabChanged(tabIndex);
        }

		/// <summary>
		/// Called by the centering script's onCenter, so dragging to a page keeps the tab group and
		/// the drag helpers in step with it.
		/// </summary>
		private void OnVerticalCentered(GameObject go)
		{
			int id = _tabsIdByContent[go.transform];
			int selected = NAnimatedTab.GetSelectedIdInGroup(TabGroupId);

			// The group is switched only when its selection differs from the centered page.
			if (selected != id)
			{
				NAnimatedTab.SwitchGroupTabToId(TabGroupId, id, false);
			}

			NScrollView vertcalScrollView = go.GetComponentInChildren<NScrollView>(true);
			vertcalScrollView.RefreshCenteringScript();

			if (_dragScripts == null)
			{
				return;
			}
			foreach (NDragComplicatedScrollView drag in _dragScripts)
			{
				drag.CurrentVerticalScrollView = vertcalScrollView;
			}
		}

		private void InitializeCenteringScript()
		{
			// Setup and the CenteringScript property both call this; the guard keeps onCenter from
			// being attached twice.
			if (_centeringScript != null)
			{
				return;
			}
			_centeringScript = GetComponentInChildren<UICenterOnChild>(true);
			_centeringScript.onCenter += OnVerticalCentered;
		}
	}
}
