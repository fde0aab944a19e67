/*
 * Abstract base of every stored report, itself a Notice. The constructor stamps TimeCreatedUTC
 * from SharedTime, and creation time, id and unread flag are serialized at keys 0–2, so subclasses
 * start their keys at 3. Type is marked IgnoreMember and is set by each subclass constructor
 * instead. The Union list lets MessagePack read a Report reference back as its concrete type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Storable.Reports.Leagues;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Storable.Reports {
    /// <summary>
    /// Each tag is the stored discriminator of one report type. Changing or reusing a tag makes
    /// existing data read back as a different type, so a new report needs an unused tag.
    /// </summary>
    [Union(0, typeof(CorporationJoinedReport))]
    [Union(1, typeof(CorporationLeaderChangedReport))]
    [Union(2, typeof(CorporationRequestApprovedReport))]
    [Union(3, typeof(CorporationRequestRefusedReport))]
    [Union(4, typeof(RemovedFromCorporationReport))]
    [Union(5, typeof(DailyEventFinishedReport))]
    [Union(6, typeof(MilestoneReachedReport))]
    [Union(7, typeof(BattleReport))]
    [Union(8, typeof(DefenderEspionageReport))]
    [Union(9, typeof(EspionageReport))]
    [Union(10, typeof(MissionImpossibleReport))]
    [Union(11, typeof(WarningCanceledReport))]
    [Union(12, typeof(WarningReport))]
    [Union(13, typeof(CorporationLeagueChangedReport))]
    [Union(14, typeof(UserLeagueChangedReport))]
    public abstract class Report : Notice {
        /// <summary>
        /// A deserialized TimeCreatedUTC at key 0 is assigned after construction and replaces this
        /// value.
        /// </summary>
        protected Report() {
            this.TimeCreatedUTC = SharedTime.Instance.Now;
        }

        [IgnoreMember]
        public ReportType Type { get; protected set; }
        [Key(0)]
        public DateTime TimeCreatedUTC { get; set; }
        [Key(1)]
        public int Id { get; set; }
        [Key(2)]
        public bool IsUnread { get; set; }

        public void MarkAsRead() {
            this.IsUnread = false;
        }

        public void MarkAsUnread() {
            this.IsUnread = true;
        }

        /// <summary>
        /// MemberwiseClone copies fields only, so reference members such as participant infos stay
        /// shared with the original. The cast throws InvalidCastException when the runtime type is
        /// neither TReport nor derived from it.
        /// </summary>
        public TReport ShallowCopy<TReport>() where TReport : Report {
            return (TReport) base.MemberwiseClone();
        }

        public virtual string ToStringEx() {
            return $"[Report: Type={Type}, TimeCreatedUTC={TimeCreatedUTC}, Id={Id}, IsUnread={IsUnread}{Environment.NewLine}";
        }

        /// <summary>
        /// These values are independent of the Union tags. For example, WarningReport has tag 12
        /// but Type Warning = 6, and the values 3, 8 and 9 are unused.
        /// </summary>
        public enum ReportType
        {
            None = 0,
            Battle = 1,
            Espionage = 2,
            DefenderEspionage = 4,
            Transport = 5,
            Warning = 6,
            WarningCanceled = 7,

            Impossible = 10,

            CorporationLeaderChanged = 31,
            CorporationRequestRefused = 32,
            JoinedCorporation = 33,
            RemovedFromCorporation = 34,

            UserLeagueChanged = 41,
            CorporationLeagueChanged = 42,

            DailyEventFinished = 51,
            MilestoneReached = 52,
        }
    }

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class ReportExtension {
        /// <summary>
        /// Lets the type argument be inferred, so report.ShallowCopy() returns the caller's static
        /// type. The explicit call inside binds to the instance method, because instance methods
        /// are chosen before extensions, so it does not recurse.
        /// </summary>
        public static TReport ShallowCopy<TReport>(this TReport report) where TReport : Report {
            return report.ShallowCopy<TReport>();
        }
    }
}
