/*
 * A shared no-op power owner that reports zero power and ignores every change. The private
 * constructor makes Instance its only object.
 */
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic
{
	public sealed class EmptyPowerOwner : IPowerOwner, IPowerProvider
	{
		public static readonly EmptyPowerOwner Instance = new EmptyPowerOwner();
		private EmptyPowerOwner()
		{
		}

		public long GetPower()
		{
			return 0;
		}

		public void ChangeFleetPower(UnitParams.CategoryType type, long fleetPower)
		{
		}

        public void NotifyPowerChanged(long previousPower)
        {
        }
    }
}
