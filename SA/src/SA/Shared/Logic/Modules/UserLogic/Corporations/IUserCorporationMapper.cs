/*
 * Declares one method that passes a raw income record together with a corporation id.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Corporations
{
	public interface IUserCorporationMapper
	{
		void EarnedIncome(CorporationRawIncome rawIncome, int corporationId);
	}
}
