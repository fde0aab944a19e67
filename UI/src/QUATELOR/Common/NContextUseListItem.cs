/*
 * List row for using or buying an item in context. Init stores the stack and callback and flags a
 * refresh, which Update then performs. Apply passes true to the callback, plays a trail effect
 * from ItemView and flags a refresh. Buy runs a confirmed purchase, then passes false to the
 * callback and refreshes at once.
 */
using System;
using Client.Helpers;
using UI.NScreens.NShopScreen;

namespace QUATELOR.Common
{
	public class NContextUseListItem : NBaseItemListItem
	{
		private Action<ItemStack, NContextUseListItem, bool> _useCallback;

		public void Init(ItemStack itemStack, bool isLast, Action<ItemStack, NContextUseListItem, bool> useCallback, int index)
		{
			ItemMode = ItemModeType.ContextUse;

			bool contentState = (null != itemStack);
			StateManager = Content.GetComponent<ViewStateControllerWithPresetup>();
			if (!contentState)
			{
				Content.SetActive(false);
				NeedUpdateView = false;
				return;
			}
			
			Content.SetActive(true);

			// A stack with the same item id as the current one is ignored. The stored stack,
			// callback and IsLast stay as they were, and no refresh is flagged.
			if ((null != ItemStack) && (ItemStack.Params.Id.Equals(itemStack.Params.Id)))
			{
				return;
			}

			_useCallback = useCallback;
			ItemStack = itemStack;
			IsLast = isLast;

			NeedUpdateView = true;
		}

		public void CallUpdateView()
		{
			UpdateView();
		}

		protected override void ApplyClickHandle()
		{
			if (ItemStack.Count <= 0)
			{
				return;
			}

			if (null != _useCallback)
			{
				_useCallback(ItemStack, this, true);
			}
			QUATELORSystem.Instance.TrailEffectSystem.Play(ItemStack.Params, ItemView.transform, 10);
			base.ApplyClickHandle();
		}

		protected override void BuyClickHandle()
		{
			if (!InventoryHelper.CanBuyItemWithWarning(ItemStack.Params))
			{
				return;
			}

			PurchasesHelper.TryPurchase(
				ItemStack.Params,
				result =>
				{
					// Only a confirmed dialog proceeds. Declining leaves the row and the callback
					// untouched.
					var newResult = (UI.NDialogs.DialogYesNo.YesNoDialogResult) result;

					if (!newResult.YesClicked)
					{
						return;
					}

					if (null != _useCallback)
					{
						_useCallback(ItemStack, this, false);
					}

					UpdateView();
					
					base.BuyClickHandle();
				});
		}

		/// <summary>
		/// Performs the refresh flagged by Init or a click handler once per flag, on the next frame
		/// the object is active.
		/// </summary>
		private void Update()
		{
			if (!NeedUpdateView)
			{
				return;
			}

			UpdateView();
			NeedUpdateView = false;
		}
	}
}
