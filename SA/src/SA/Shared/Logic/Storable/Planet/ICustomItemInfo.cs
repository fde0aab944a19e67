/*
 * Extends the base item contract with a settable string type identifier.
 */
namespace SA.Shared.Logic.Storable.Planet {
	public interface ICustomItemInfo: IItemInfo {
		string TypeId { get; set; }
	}
}
