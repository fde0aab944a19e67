using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
	/// <summary>
	/// Has no stored occupancy of its own; it is in use exactly while the player has an active
	/// premium slot boost.
	/// </summary>
	public class PremiumWarpSlot : WarpSlot
	{
		private readonly User _user;
		public PremiumWarpSlot(User user) => _user = user;
		public PremiumWarpSlot(User user, WarpSlotInfo info) : base(info) => _user = user;

		public override WarpSlotType Type => WarpSlotType.Premium;

		/// <summary>
		/// Any count above zero means Unlocked, and when the boost expires the slot reads Locked.
		/// </summary>
		public override WarpSlotState State => _user.Buffs.GetBuffsOfType(GameParameters.BoostTypes.TwcPremiumSlot).Count > 0
			? WarpSlotState.Unlocked
			: WarpSlotState.Locked;
	}
}
