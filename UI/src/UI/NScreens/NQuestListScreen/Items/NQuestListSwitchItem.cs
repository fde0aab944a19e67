/*
 * One pooled slot in the quest list that can show any of six child views: three quest rows and
 * three section headers. Setup activates just the child matching the requested ItemType,
 * deactivates the rest, renames the GameObject with a per-type prefix, and for quest rows forwards
 * the quest and type to the row. ItemType.None hides the whole slot instead.
 */
using System.Collections.Generic;

using SA.Shared.Logic.Modules.UserLogic.Quests;

using UnityEngine;

using Core;

namespace UI.NScreens.NQuestListScreen.Items
{
	public class NQuestListSwitchItem : MonoBehaviour
	{
		public enum ItemType
		{
			RecommendedItem,
			InProgressItem,
			CompletedItem,

			RecommendedHeaderItem,
			InProgressHeaderItem,
			CompletedHeaderItem,

			None
		}

		[SerializeField]
		private NQuestListInProgressItem _recommendedItem;
		[SerializeField]
		private NQuestListInProgressItem _inProgressItem;
		[SerializeField]
		private NQuestListDoneItem _completedItem;

		[SerializeField]
		private NQuestListHeaderItem _recommendedHeaderItem;
		[SerializeField]
		private NQuestListHeaderItem _inProgressHeaderItem;
		[SerializeField]
		private NQuestListHeaderItem _completedHeaderItem;

		private Dictionary<ItemType, MonoBehaviour> _items;
		private Dictionary<ItemType, string> _itemNamePrefixes;
		private bool _initialized;

		public NQuestListInProgressItem RecommendedItem
		{
			get { return _recommendedItem; }
		}

		public NQuestListDoneItem CompletedItem
		{
			get { return _completedItem; }
		}

		public void Setup(ItemType key, UserQuest userQuest, string postfix = "")
		{
			if (!_initialized)
				Initialize();

			// The prefix table has a None entry but _items does not, so None must return before
			// _items is indexed.
			var prefix = _itemNamePrefixes[key];

			var none = key == ItemType.None;

			gameObject.SetActive(!none);
			if (none) {
				transform.name = prefix + "Invisible";
				return;
			}

			if (_items[key] is NQuestListHeaderItem) {
				transform.name = prefix + "Header";
				Setup(key);
				return;
			}

			// Example: CompletedItem with postfix "3" names the slot "B2_Item3".
			transform.name = prefix + "Item" + postfix;
			var item = Setup<NQuestListBaseItem>(key);
			// The key doubles as the row's visual type, which is later handed to the quest screen.
			item.Setup(userQuest, key);
		}

		void Setup(ItemType itemType)
		{
			Setup<MonoBehaviour>(itemType);
		}

		T Setup<T>(ItemType itemType) where T : MonoBehaviour
		{
			T result = null;
			// Visiting every entry leaves exactly one child active. If the matching child is not a
			// T, the result stays null and an error is logged.
			foreach (var _item in _items) {
				var value = _item.Key == itemType;
				_item.Value.gameObject.SetActive(value);
				if (value) {
					result = _item.Value as T;
				}
			}

			if (result == null) {
				uLogger.Log("Developer Error! ItemType Unrecognized: " + itemType, uLogLevel.Error);
			}

			return result;
		}

		void Initialize()
		{
			// Built lazily on the first Setup call.
			_items = new Dictionary<ItemType, MonoBehaviour>() {
				{ ItemType.RecommendedItem, _recommendedItem },
				{ ItemType.InProgressItem, _inProgressItem },
				{ ItemType.CompletedItem, _completedItem },

				{ ItemType.RecommendedHeaderItem, _recommendedHeaderItem },
				{ ItemType.InProgressHeaderItem, _inProgressHeaderItem },
				{ ItemType.CompletedHeaderItem, _completedHeaderItem },
			};

			_itemNamePrefixes = new Dictionary<ItemType, string>() {
				{ ItemType.RecommendedItem, "A2_" },
				{ ItemType.InProgressItem, "C2_" },
				{ ItemType.CompletedItem, "B2_" },

				{ ItemType.RecommendedHeaderItem, "A1_" },
				{ ItemType.InProgressHeaderItem, "C1_" },
				{ ItemType.CompletedHeaderItem, "B1_" },
				{ ItemType.None, "D1_" },
			};

			_initialized = true;
		}
	}
}
