/*
 * A BattleReport that also carries a quest id string; the parameterless constructor leaves the id
 * null.
 */
namespace Client.Wrappers.Tutorial
{
    using SA.Shared.Logic.Storable.Reports.Flight.Battle;

    public class FakeBattleReport : BattleReport
    {
        public FakeBattleReport()
        {
        }

        public FakeBattleReport(string questId)
        {
            this.QuestId = questId;
        }

        public string QuestId
        {
            get;
            set;
        }
    }
}
