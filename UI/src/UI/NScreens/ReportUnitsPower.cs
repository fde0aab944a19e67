/*
 * Power figures for one group of units; espionage reports fill only Total.
 */
namespace UI.NScreens
{
	public class ReportUnitsPower
	{
		public long Total;
		public long Damaged;
		public long Lost;
		public long Recovered;
	}
}
