/*
 * Builds and keeps current the quest list screen. Setup reads the user's quests and splits them
 * into one recommended entry, further entries shown as in progress, and completed entries, each
 * wrapped in a QuestItemInfo that reserves the next view index. A non-forced Setup compares that
 * list with the last one and stops if nothing changed. Otherwise AddItem reuses or creates
 * switch-item views by index, header views are appended, leftover views are reset, and the table
 * is repositioned. SetupRouting binds tutorial and screen buttons from each view's stored quest,
 * and quest start or claim events while shown, or the last fading tween, trigger non-forced
 * rebuilds.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using SA.ExtensionMethods;
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using QUATELOR.Widgets.Deprecated;
using UI.NScreens.NQuestListScreen.Items;
using UnityEngine;

namespace UI.NScreens.NQuestListScreen
{
	public class NQuestListScreen : QUATELORScreen, IFunctionOwner, IScreenRouteOwner
	{
		#region inspector variables

		[SerializeField]
		private UITable    _listParent;
		[SerializeField]
		private Transform  _sidesAnchor;
		[SerializeField]
		private NScrollView _scrollView;
		
		#endregion inspector variables
		
		#region private variables
		
		/// <summary>
		/// The list from the last full Setup, in view-index order. A non-forced Setup compares
		/// against it by quest Id and item type only, so a change of postfix alone does not
		/// rebuild.
		/// </summary>
		private List<QuestItemInfo> _questItemsInfo = new List<QuestItemInfo>();
		private Transform _listItemPrototype;
        /// <summary>
        /// Keys are item views and values are the quest each was last set up with through AddItem;
        /// reuse updates the value.
        /// </summary>
        private readonly Dictionary<NQuestListSwitchItem, UserQuest> _items = new Dictionary<NQuestListSwitchItem, UserQuest>();
		
		/// <summary>
		/// OnFadingFinished rebuilds only when a fade ends on this exact tween instance; fades of
		/// other items are ignored.
		/// </summary>
		public TweenerCore<float, float, FloatOptions> LastActivatedQuestItemFadingTween;
		
		#endregion private variables
		
		#region public interface
		
		public override ScreenType ScreenType => ScreenType.Quests;
		/// <summary>
		/// Set true at the end of each Setup that reaches the view update, and false when hiding
		/// starts. An early return from a non-forced Setup leaves it unchanged.
		/// </summary>
		public bool IsReady { get; private set; }
		
		#endregion public interface
		
		#region lifecycle
		
		protected override void ActivateContents(AbstractScreenParameters parameters)
		{
			base.ActivateContents(parameters);
			
			// Forced, so the views are rebuilt even when the quest list matches the previous one.
			Setup(true);
		}

		protected override void SetupRouting()
		{
			base.SetupRouting();
			// Tutorial buttons are bound from the stored quest of each view.
			foreach (var kvp in _items.Where(kvp => kvp.Key != null && kvp.Value != null))
			{
				// Which sub-item of the view is active decides the kind of binding. Quests with
				// other ids, and views where neither sub-item is active, bind nothing.
				if (kvp.Key.CompletedItem.isActiveAndEnabled)
				{
					switch (kvp.Value.StringId)
					{
						case "HTBuildSpaceport":
							this.FunctionRouteButtons[ButtonFunctionTypes.QuestCompletedHTBuildSpaceport] = kvp.Key.CompletedItem.Button;
							break;
						case "HTStartProductionLightFighter":
							this.FunctionRouteButtons[ButtonFunctionTypes.QuestCompletedHTStartProductionLightFighter] = kvp.Key.CompletedItem.Button;
							break;
						case "HTAttackPirates":
							this.FunctionRouteButtons[ButtonFunctionTypes.QuestCompletedHTAttackPirates] = kvp.Key.CompletedItem.Button;
							break;							
					}
				}
				else if (kvp.Key.RecommendedItem.isActiveAndEnabled)
				{
					switch (kvp.Value.StringId)
					{
						case "HTStartProductionLightFighter":
							this.ScreenRouteButtons[new ScreenWithExtraInfo(ScreenType.FleetConstruction)] = kvp.Key.RecommendedItem.Button;
							break;
						case "HTAttackPirates":
							this.ScreenRouteButtons[new ScreenWithExtraInfo(ScreenType.GlobalMap)] = kvp.Key.RecommendedItem.Button;
							break;
					}
				}
			}
			
			this.FinishedSetupRouting();
			this._scrollView.OnContentRefreshed();
		}
		
		public void Setup(bool forced = false)
		{
			var targetItems = new List<QuestItemInfo>();
			int targetItemIndex = 0;

			GameClient.Instance.QuestSystem.Sort();
			
			// Fill new items container
			var completedItemsHeaderRequired = false;
			var inProgressedItemsHeaderRequired = false;
			var recommendedItemsHeaderRequired = false;
			
			var completedItems = new List<UserQuest>();
			var recommendedItems = new List<UserQuest>();

			// A copy, so removing unsupported quests below leaves the user's own list untouched.
			var questItems = new List<UserQuest>(GameClient.Instance.User.Quests.UserQuests);
			// Without the Corporations feature, building quests that target AnsibleRing are
			// dropped before grouping, and the number removed is logged.
			if (!Core.MainApplication.Instance.MainVersioning.CheckIfAvailable(Core.Versioning.MainVersioning.Functionality.Corporations))
			{
				var removedUnsupportedQuests = questItems.RemoveAll((UserQuest x) =>
				{
					return x is BuildingUserQuest && ((BuildingUserQuest)x).TargetId == "AnsibleRing";
				});
				uLogger.Log($"Removed {removedUnsupportedQuests} unsupported quests");
			}
			
			// Fills completedItems, recommendedItems and the three header flags from questItems.
			// No separate in-progress list comes back; the recommended entries after the first are
			// what the screen shows as in progress.
			GameClient.Instance.LocalQuests.GetQuestsGroups(questItems, completedItems, recommendedItems, ref completedItemsHeaderRequired, ref inProgressedItemsHeaderRequired, ref recommendedItemsHeaderRequired, true);
			
			var recommendedItemSet = false;
			
            // In-progress postfixes start at "10" and count up, and completed entries restart at
            // "10". Example: three recommended and two completed quests give a recommended item
            // with an empty postfix at index 0, in-progress "10" and "11" at indices 1 and 2, and
            // completed "10" and "11" at indices 3 and 4.
            var currentInProgressIndex = 10;
            // Recommended items
            foreach (var item in recommendedItems)
            {
                if (!recommendedItemSet)
                {
                    targetItems.Add(new QuestItemInfo(item, NQuestListSwitchItem.ItemType.RecommendedItem, string.Empty, ref targetItemIndex));
                    recommendedItemSet = true;
                    continue;
                }
                targetItems.Add(new QuestItemInfo(item, NQuestListSwitchItem.ItemType.InProgressItem, currentInProgressIndex.ToString(), ref targetItemIndex));
                currentInProgressIndex++;
            }
            currentInProgressIndex = 10;
            
            foreach (var item in completedItems)
            {
                targetItems.Add(new QuestItemInfo(item, NQuestListSwitchItem.ItemType.CompletedItem, currentInProgressIndex.ToString(), ref targetItemIndex));
                currentInProgressIndex++;
            }
            
            var targetItemsCount = targetItems.Count;
			bool itemsUpdated = false;
			// Check items for update
			if (!forced)
			{
				itemsUpdated = (this._questItemsInfo.Count != targetItemsCount);
				if (!itemsUpdated)
				{
					for (int i = 0; i < targetItemsCount; i++)
					{
						if (this._questItemsInfo[i].Quest.Id != targetItems[i].Quest.Id || this._questItemsInfo[i].ItemType != targetItems[i].ItemType)
						{
							itemsUpdated = true;
							break;
						}
					}
				}
				
				if (!itemsUpdated)
				{
					// Stop update
					return;
				}
			}
			this._scrollView.ResetPosition();	
			
			// Updating views
			this._questItemsInfo = targetItems;

			// add quest-items from list
			for (int questItem = 0; questItem < targetItemsCount; questItem++)
			{
				// Each item goes to the view at its own ItemIndex. Here the indices run 0, 1, 2…
				// in order, which matches AddItem's rule for appending new views.
				this.AddItem(_questItemsInfo[questItem].ItemType, _questItemsInfo[questItem].Quest, _questItemsInfo[questItem].Postfix, _questItemsInfo[questItem].ItemIndex);
			}

			// add possible headers
			if (recommendedItemsHeaderRequired)
			{
				AddItem(NQuestListSwitchItem.ItemType.RecommendedHeaderItem, null, string.Empty, targetItemIndex++);
			}
			if (completedItemsHeaderRequired)
			{
				AddItem(NQuestListSwitchItem.ItemType.CompletedHeaderItem, null, string.Empty, targetItemIndex++);	
			}
			if (inProgressedItemsHeaderRequired)
			{
				AddItem(NQuestListSwitchItem.ItemType.InProgressHeaderItem, null, string.Empty, targetItemIndex++);
			}
			
			var itemsCount = _items.Count;
			// Views left over from a longer earlier list are not destroyed. They are kept for
			// reuse and set up as ItemType.None with no quest.
			for (var itemIndex = targetItemIndex; itemIndex < itemsCount; itemIndex++)
			{
				// ElementAt picks the view by its position in the dictionary's enumeration, the
				// same position AddItem used to find it.
				var item = _items.ElementAt(itemIndex);
				item.Key.Setup(NQuestListSwitchItem.ItemType.None, null, string.Empty);
			}

			// Includes inactive children, so drag handlers on newly created views also scroll this
			// list.
			var dragViews = GetComponentsInChildren<UIDragScrollView>(true);
			for (var dragViewIndex = 0; dragViewIndex < dragViews.Length; dragViewIndex++)
				dragViews[dragViewIndex].scrollView = _scrollView;
		    
			_listParent.Reposition();
			_scrollView.ResetPosition();
			// Routing and the Refreshed listeners run only after every view is set up and the
			// table is repositioned.
			RefreshRouting();
			Refreshed?.Invoke();
			IsReady = true;
		}

		public void OnFadingFinished(TweenerCore<float, float, FloatOptions> tween)
		{
			// Compared by reference. The rebuild is non-forced, so it changes nothing unless the
			// quest list differs.
			if (LastActivatedQuestItemFadingTween == tween)
			{
				Setup();				
			}
		}

		private void Clear()
		{	
			while (_items.Count > 0)
			{	
				var item = _items.ElementAt(0).Key;
				
				item.gameObject.SetActive(false);
				item.transform.parent = null;
                _items.Remove(item);
                
				Destroy(item.gameObject);
			}
		}
		
        private void AddItem(NQuestListSwitchItem.ItemType itemType, UserQuest userQuest, string postfix, int currentItemIndex)
        {
	        Transform widgetObject;
	        NQuestListSwitchItem switcher;
	        // Setup passes indices in ascending order from 0. So when a view is missing, its index
	        // equals Count and the appended view lands at that position.
	        if (_items.Count <= currentItemIndex)
	        {
		        var itemResource = MainApplication.Instance.MainResources.GetAndCreate("QUATELORScreens/Quests/QuestSectionItem_Prefab");
				widgetObject = itemResource.Instance.GetComponent<Transform>();
		        widgetObject.SetParent(_listParent.transform);
		        _listParent.repositionNow = true;
		        widgetObject.localScale = Vector3.one;

		        switcher = widgetObject.GetComponent<NQuestListSwitchItem>();
		        // Views are keyed by their switch component, which is what SetupRouting and the
		        // index lookups read back.
		        this._items.Add(switcher, userQuest );
		       
		        // With no anchor assigned, this screen's own transform is used and cached for
		        // later calls. If the screen has no UIWidget either, the error is logged and the
		        // new view stays in _items without anchoring or Setup.
		        if (_sidesAnchor == null)
				{
					if (transform.GetComponent<UIWidget>() == null)
					{
						uLogger.Log("Quest list item does not have an anchoring item", uLogLevel.Error);
						return;
					}
					_sidesAnchor = transform;
				}
		        NAnchorsSeterUtil.SetLeftRightAnchor(widgetObject.GetComponent<UIRect>(), _sidesAnchor);
	        }
	        else
	        {
		        // Reuse keeps the existing view and only replaces the quest stored for it.
		        switcher = _items.ElementAt(currentItemIndex).Key;
		        _items[switcher] = userQuest;
		        widgetObject = switcher.transform;
	        }
	         var isHeader = widgetObject.GetComponent<NTableDepricatedIgnoreTag>();
	        // The ignore tag is switched on for types whose enum name contains "Header", such as
	        // the three header types added in Setup.
	        isHeader.enabled = itemType.ToString().Contains("Header");
	        switcher.Setup(itemType, userQuest, postfix);
	       }

		protected override void ScreenShowStarted()
		{
			base.ScreenShowStarted();
			// Removing before adding keeps a handler from being attached twice if the screen is
			// shown again without hiding in between.
			GameClient.Instance.QuestSystem.QuestsStartedEvent -= OnQuestsAdded;
			GameClient.Instance.QuestSystem.QuestsStartedEvent += OnQuestsAdded;
			GameClient.Instance.QuestSystem.QuestsClaimedEvent -= OnQuestRemoved;
			GameClient.Instance.QuestSystem.QuestsClaimedEvent += OnQuestRemoved;
		}
		
		protected override void ScreenHideStarted()
		{	        
			GameClient.Instance.QuestSystem.QuestsStartedEvent -= OnQuestsAdded;
			GameClient.Instance.QuestSystem.QuestsClaimedEvent -= OnQuestRemoved;
			// Cleared here so IsReady reports true only for a list that is shown and set up.
			IsReady = false;
			base.ScreenHideStarted();

		}
		
		private void OnQuestsAdded(IList<UserQuest> startedQuests)
		{
			// The started quests are not read; the whole list is regrouped and compared.
			this.Setup();
		}

		private void OnQuestRemoved()
		{
			Setup();
		}
		
		private struct QuestItemInfo
		{
			public UserQuest Quest;
			public NQuestListSwitchItem.ItemType ItemType;
			public string Postfix;
			public int ItemIndex;

			/// <summary>
			/// Stores the caller's current index and then advances the caller's counter, so
			/// consecutive constructions take consecutive indices.
			/// </summary>
			public QuestItemInfo(UserQuest quest, NQuestListSwitchItem.ItemType itemType, string postfix, ref int currentItemIndex)
			{
				this.Quest = quest;
				this.ItemType = itemType;
				this.Postfix = postfix;
				this.ItemIndex = currentItemIndex++;
			}
		}
		#endregion lifecycle
	}
}
