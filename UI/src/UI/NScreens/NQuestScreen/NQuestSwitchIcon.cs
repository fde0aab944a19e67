/*
 * Shows one of three state icons, the one for the given visual type, and fills only that one from
 * the quest while the others are hidden. The type-to-icon map is built on the first Setup. A type
 * missing from the map hides all three icons.
 */
using QUATELOR.Widgets;
using System.Collections.Generic;
using UI.NScreens.NQuestListScreen.Items;
using UnityEngine;

namespace UI.NScreens.NQuestScreen {
    public class NQuestSwitchIcon : MonoBehaviour {
        [SerializeField]
        private CommonIconWidget _finishedQuestIcon;

        [SerializeField]
        private CommonIconWidget _recommendedQuestIcon;

        [SerializeField]
        private CommonIconWidget _inProgressQuestIcon;

        private Dictionary<NQuestListSwitchItem.ItemType, CommonIconWidget> _icons;

        public void Setup(NQuestListSwitchItem.ItemType visualType, SA.Shared.Logic.Modules.UserLogic.Quests.UserQuest userQuest) {
            // Built lazily, so the serialized icon fields are already assigned when the map reads
            // them.
            if (_icons == null) {
                _icons = new Dictionary<NQuestListSwitchItem.ItemType, CommonIconWidget>() {
                    { NQuestListSwitchItem.ItemType.CompletedItem, _finishedQuestIcon },
                    { NQuestListSwitchItem.ItemType.RecommendedItem, _recommendedQuestIcon },
                    { NQuestListSwitchItem.ItemType.InProgressItem, _inProgressQuestIcon },
                };
            }

            foreach (var icon in _icons) {
                var equalsType = icon.Key == visualType;
                icon.Value.gameObject.SetActive(equalsType);
                if (equalsType) {
                    icon.Value.SetupImageFromQuest(userQuest);
                }
            }
        }
    }
}
