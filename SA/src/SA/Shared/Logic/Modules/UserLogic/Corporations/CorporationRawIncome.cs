/*
 * An immutable pair of an efficiency value and an income amount, both fixed at construction.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Corporations
{
	public struct CorporationRawIncome
	{
		private readonly long _efficiency;
		private readonly int _income;

		public CorporationRawIncome(long efficiency, int income)
		{
			_efficiency = efficiency;
			_income = income;
		}

		public long Efficiency => _efficiency;

		public int Income => _income;
	}
}
