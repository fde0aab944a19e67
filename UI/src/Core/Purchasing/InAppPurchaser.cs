/*
 * Abstract contract for in-app purchasing backends: Init with a Commander, then buy items, read
 * costs and validate receipts, reporting results through ErrorCode callbacks.
 */
using Client.Base;
using SA.Shared.Logic.Commands.Results;
using System;

namespace Core.Purchasing
{
	public abstract class InAppPurchaser
	{
		protected Action<ErrorCode> Callback;

		public abstract void Init(Commander commander);

		public abstract void BuyItem(string id, Action<ErrorCode> callback);

		public abstract string GetCost(string id);

		public abstract void ValidateReceipt(Action<ErrorCode> callback);
	}
}
