/*
 * A custom item that also carries an array of contained items, a rank, a league and a corporate
 * flag.
 */
namespace SA.Shared.Logic.Storable.Planet {
	public interface ICustomChestItemInfo: ICustomItemInfo, IItemInfo {
		ItemInfo[] Items { get; set; }

		int Rank { get; set; }

		string League { get; set; }

		bool IsCorporate { get; set; }
	}
}
