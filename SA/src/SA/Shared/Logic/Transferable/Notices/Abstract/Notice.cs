/*
 * Abstract root of the notice and report types that travel as one MessagePack union. Each Union
 * attribute pairs a fixed integer tag with a concrete type, so the serializer writes the tag ahead
 * of the object and reads it back to choose which type to build. Report types from the storable
 * namespaces share this tag space with the notice types here.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Reports;

namespace SA.Shared.Logic.Transferable.Notices.Abstract
{
    // Tags are part of the wire format: renumbering or reusing one makes earlier payloads decode
    // as the wrong type, so a new subclass takes the next free number, here 33.
    [Union(0, typeof(Storable.Reports.Corporations.CorporationJoinedReport))]
    [Union(1, typeof(Storable.Reports.Corporations.CorporationLeaderChangedReport))]
    [Union(2, typeof(Storable.Reports.Corporations.CorporationRequestApprovedReport))]
    [Union(3, typeof(Storable.Reports.Corporations.CorporationRequestRefusedReport))]
    [Union(4, typeof(Storable.Reports.Corporations.RemovedFromCorporationReport))]
    [Union(5, typeof(DailyEventFinishedReport))]
    [Union(6, typeof(MilestoneReachedReport))]
    [Union(7, typeof(Storable.Reports.Flight.Battle.BattleReport))]
    [Union(8, typeof(Storable.Reports.Flight.Espionage.DefenderEspionageReport))]
    [Union(9, typeof(Storable.Reports.Flight.Espionage.EspionageReport))]
    [Union(10, typeof(Storable.Reports.Flight.MissionImpossibleReport))]
    [Union(11, typeof(Storable.Reports.Flight.Warning.WarningCanceledReport))]
    [Union(12, typeof(Storable.Reports.Flight.Warning.WarningReport))]
    [Union(13, typeof(Storable.Reports.Leagues.CorporationLeagueChangedReport))]
    [Union(14, typeof(Storable.Reports.Leagues.UserLeagueChangedReport))]
    [Union(15, typeof(ApplyNicknameTokenNotice))]
    [Union(16, typeof(BaseTeleportedNotice))]
    [Union(17, typeof(ChangeNicknameNotice))]
    [Union(18, typeof(Corporations.CorporationAssetsUpdatedNotice))]
    [Union(19, typeof(Corporations.CorporationEfficiencyEarnedNotice))]
    [Union(20, typeof(Corporations.CorporationNewsAddedNotice))]
    [Union(21, typeof(Corporations.CorporationRequestCanceledNotice))]
    [Union(22, typeof(Corporations.CorporationSalaryReceivedNotice))]
    [Union(23, typeof(Corporations.MemberEditedCorporationNotice))]
    [Union(24, typeof(Corporations.MemberJoinedTheCorporationNotice))]
    [Union(25, typeof(Corporations.MemberLeftTheCorporationNotice))]
    [Union(26, typeof(DailyEventPlaceChangedNotice))]
    [Union(27, typeof(DailyEventStartedNotice))]
    [Union(28, typeof(ForeignTeleportNotice))]
    [Union(29, typeof(NpcDestroyedNotice))]
    [Union(30, typeof(PromoBoughtNotice))]
    [Union(31, typeof(PromosUpdatedNotice))]
    [Union(32, typeof(TriggerableRewardReceivedNotice))]
    public abstract class Notice
    {
        // Protected, so notices are created only through subclasses.
        protected Notice()
        {
        }

        // Returns the runtime type's full name, so a ChangeNicknameNotice prints as
        // SA.Shared.Logic.Transferable.Notices.ChangeNicknameNotice and text output names the
        // concrete notice without its fields.
        public override string ToString()
        {
            return GetType().FullName;
        }
    }
}
