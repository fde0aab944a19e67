/*
 * Mutable item record with a count, a string id and a nullable receive date.
 */
using System;

namespace SA.Shared.Logic.Storable.Planet {
	public interface IItemInfo {
		int Count { get; set; }

		string Id { get; set; }

		DateTime? ReceiveDate { get; set; }
	}
}
