/*
 * Shows the chests won on a league change and then sends them to the inventory. SetupChests resets
 * a fixed pool of icons, turns on one icon per chest in the model and keeps the table inside the
 * left edge of its border. It must run before CollectChests, because that is where the alphas are
 * zeroed. CollectChests fades in each active chest in turn, waits until at least _minShowTime has
 * passed, then flies the chests toward the inventory one after another and raises ChestsCollected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.StaticHelpers;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

namespace UI.NScreens
{
    public class LeagueChangePopupReward : MonoBehaviour
    {
        [SerializeField]
        private UITable _chestsTable;

        [SerializeField]
        private UIWidget _chestsBorder;

        [SerializeField]
        private float _showItemTime;

        [SerializeField]
        private float _minShowTime;

        [SerializeField]
        private float _collectItemTime;

        [SerializeField]
        private List<ItemIconWidget> _chestItems;

        public event Action ChestsCollected = () => {};

        public void SetupChests(LeagueChangePopupModel model)
        {
            ResetChests();

            for(int i = 0; i < _chestItems.Count; i++)
            {
                var chest      = _chestItems[i];
                // Icons past the model's chest count are hidden, and chest infos beyond the size
                // of the pool are not shown.
                var chestIsNew = i < model.ChestInfos.Count;

                chest.gameObject.SetActive(chestIsNew);

                if(chestIsNew)
                {
                    var chestInfo       = model.ChestInfos[i];
                    var chestRewardInfo = new LeagueItemRewardInfo(chestInfo);

                    chest.Setup(chestRewardInfo, false, false);
                }
            }

            _chestsTable.Reposition();

            RestrictChestsInBounds();
        }

        public void CollectChests()
        {
            StartCoroutine(ShowChestsCoroutine());
        }

        [ContextMenu("Restrict Chests In Bounds")]
        private void RestrictChestsInBounds()
        {
            _chestsTable.transform.localPosition = Vector3.zero;

            var chestTableBounds = NGUIMath.CalculateRelativeWidgetBounds(_chestsTable.transform);
            var chestBorderBounds = NGUIMath.CalculateRelativeWidgetBounds(_chestsBorder.transform);
            var offsetX = _chestsBorder.transform.localPosition.x + chestBorderBounds.min.x - (_chestsTable.transform.localPosition.x + chestTableBounds.min.x);

            if(offsetX > 0)
            {
                var position = _chestsTable.transform.localPosition + Vector3.right * offsetX;
                _chestsTable.transform.localPosition = position;
            }
        }

        private IEnumerator ShowChestsCoroutine()
        {
            foreach(var chestItem in _chestItems)
            {
                if(!chestItem.gameObject.activeSelf) continue;

                var chestAlpha = chestItem.GetComponent<AnimatedAlpha>();

                DOTween.To(() => chestAlpha.Alpha, a => chestAlpha.Alpha = a, 1f, _showItemTime);

                yield return new WaitForSeconds(_showItemTime);
            }

            // With 3 active chests, a _showItemTime of 0.5 and a _minShowTime of 2, the fade-ins
            // take 1.5 and the extra wait is 0.5. When the fades already take at least
            // _minShowTime, the wait is 0.
            var totalShowTime = _chestItems.Count(i => i.gameObject.activeSelf) * _showItemTime;
            var showDelay = Mathf.Max(0f, _minShowTime - totalShowTime);

            yield return new WaitForSeconds(showDelay);

            StartCoroutine(CollectChestsCoroutine());
        }

        private IEnumerator CollectChestsCoroutine()
        {
            foreach(var chestItem in _chestItems)
            {
                if(!chestItem.gameObject.activeSelf) continue;

                MoveChestToInventory(chestItem);

                // Each chest starts its flight half a _collectItemTime after the previous one, so
                // the flights overlap. ChestsCollected fires after the last wait, which is not
                // tied to the end of the last flight.
                yield return new WaitForSeconds(_collectItemTime / 2f);
            }

            ChestsCollected();
        }

        private void MoveChestToInventory(ItemIconWidget chestItem)
        {
            var moveToParams = new AnimationHelper.MoveToParams { TargetTag = "Inventory" };
            AnimationHelper.MoveTo(chestItem.transform, moveToParams);
        }

        /// <summary>
        /// Alpha is set to 0 so the fade-in starts from invisible, and the scale is restored in
        /// case an earlier run changed it.
        /// </summary>
        private void ResetChests()
        {
            foreach(var chestItem in _chestItems)
            {
                var chestAlpha = chestItem.GetComponent<AnimatedAlpha>();
                chestAlpha.Alpha = 0f;
                chestItem.transform.localScale = Vector3.one;
            }
        }
    }
}
