/*
 * Statistics event for an action within a corporation. It records the corporation's leader, power,
 * member count, funds, assets, emblem and region, who started the action, and three action enums.
 * Sanitize zeroes the numbers, resets the date to its default, sets the enums to None and turns
 * the text fields into empty strings.
 */
using System;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class CorporationAction : GameEvent
    {
        public CorporationAction()
        { }

        public override string type => "corporation_action";

        [JsonProperty("leader_id/ui32")]
        public uint LeaderId { get; set; }

        /// <summary>
        /// TotalPower is a uint tagged ui32, so a power above 4,294,967,295 does not fit.
        /// </summary>
        [JsonProperty("power_value/ui32")]
        public uint TotalPower { get; set; }

        /// <summary>
        /// A byte, so member counts range from 0 to 255.
        /// </summary>
        [JsonProperty("members_count/ui8")]
        public byte MembersCount { get; set; }

        [JsonProperty("corp_salary_fund_current/ui64")]
        public ulong CurrentFund { get; set; }

        /// <summary>
        /// The deltas are unsigned like the totals, so a drop in fund or assets can't be stored as
        /// a negative value.
        /// </summary>
        [JsonProperty("corp_salary_fund_delta/ui64")]
        public ulong FundDelta { get; set; }

        [JsonProperty("corp_asset_current/ui64")]
        public ulong CurrentAsset { get; set; }

        [JsonProperty("corp_asset_delta/ui64")]
        public ulong AssetDelta { get; set; }

        [JsonProperty("creation_date/date")]
        public DateTime CreationDate { get; set; }

        [JsonProperty("creation_regage/ui32")]
        public uint CreationRegAge { get; set; }

        /// <summary>
        /// InitiatorId is kept apart from LeaderId, so the user who triggered the action need not
        /// be the leader.
        /// </summary>
        [JsonProperty("initiator_user_id/ui32")]
        public uint InitiatorId { get; set; }

        [JsonProperty("corporation_id/ui32")]
        public uint CorporationId { get; set; }

        public CorporationActionType CorporationActionType { get; set; }

        public CorporationAssetAction CorpAssetAction { get; set; }

        public EffectivenesAction EffectivenesAction { get; set; }

        [JsonProperty("issued_salary/ui32")]
        public uint IssuedSalary { get; set; }

        [JsonProperty("npc_reward/ui32")]
        public uint NpcReward { get; set; }

        [JsonProperty("new_rank/ui32")]
        public uint NewRank { get; set; }

        [JsonProperty("corporation_name/s")]
        public string CorporationName { get; set; }

        [JsonProperty("corporation_tag/s")]
        public string CorporationTag { get; set; }

        [JsonProperty("emblem1/ui32")]
        public int Foreground { get; set; }

        [JsonProperty("emblem2/ui32")]
        public int Background { get; set; }

        [JsonProperty("background/s")]
        public string FlagBackground { get; set; }

        [JsonProperty("region/ui32")]
        public uint Region { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            LeaderId                = 0;
            TotalPower              = 0;
            MembersCount            = 0;
            CurrentFund             = 0;
            FundDelta               = 0;
            CurrentAsset            = 0;
            AssetDelta              = 0;
            CreationDate            = new DateTime();
            CreationRegAge          = 0;
            InitiatorId             = 0;
            CorporationId           = 0;
            // CorporationActionType on the right is the enum type, not the property: C# resolves a
            // property named after its own type to the type when a member lookup like None
            // follows.
            CorporationActionType   = CorporationActionType.None;
            CorpAssetAction         = TdEnums.CorporationAssetAction.None;
            EffectivenesAction      = TdEnums.EffectivenesAction.None;
            IssuedSalary            = 0;
            NpcReward               = 0;
            NewRank                 = 0;
            // Text fields become empty strings, unlike the base GameEvent fields, which become
            // null.
            CorporationName         = string.Empty;
            CorporationTag          = string.Empty;
            Foreground              = 0;
            Background              = 0;
            FlagBackground          = string.Empty;
            Region                  = 0;
        }
    }
}
