using System;
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Событие отправляется при смене статуса квеста
    /// </summary>
    public sealed class QuestAction : Abstract.GameEvent
    {
        /// <summary>
        /// The constructor is internal, so instances come from this assembly and are reused through
        /// Sanitize.
        /// </summary>
        internal QuestAction()
        {
        }

        /// <inheritdoc />
        public override string type => "quest_action";

        /// <summary>
        /// Название квеста
        /// </summary>
        public PdEnums.QuestId QuestId { get; set; }

        /// <summary>
        /// Порядковый номер квеста
        /// </summary>
        [JsonProperty("quest_index/ui32")]
        public uint QuestIndex { get; set; }

        /// <summary>
        /// Новый статус квеста
        /// </summary>
        public TdEnums.QuestStatus QuestStatus { get; set; }

        /// <summary>
        /// Уникальное имя предмета 1
        /// </summary>
        [JsonProperty("reward_id_1/td")]
        public PdEnums.ItemId RewardId1 { get; set; }

        /// <summary>
        /// Количество предметов 1
        /// </summary>
        [JsonProperty("reward_count_1/ui32")]
        public uint RewardCount1 { get; set; }

        /// <summary>
        /// Уникальное имя предмета 2
        /// </summary>
        [JsonProperty("reward_id_2/td")]
        public PdEnums.ItemId RewardId2 { get; set; }

        /// <summary>
        /// Количество предметов 2
        /// </summary>
        [JsonProperty("reward_count_2/ui32")]
        public uint RewardCount2 { get; set; }

        /// <summary>
        /// Уникальное имя предмета 3
        /// </summary>
        [JsonProperty("reward_id_3/td")]
        public PdEnums.ItemId RewardId3 { get; set; }

        /// <summary>
        /// Количество предметов 3
        /// </summary>
        [JsonProperty("reward_count_3/ui32")]
        public uint RewardCount3 { get; set; }

        /// <summary>
        /// Уникальное имя предмета 4
        /// </summary>
        [JsonProperty("reward_id_4/td")]
        public PdEnums.ItemId RewardId4 { get; set; }

        /// <summary>
        /// Количество предметов 4
        /// </summary>
        [JsonProperty("reward_count_4/ui32")]
        public uint RewardCount4 { get; set; }

        /// <summary>
        /// Уникальное имя предмета 5
        /// </summary>
        [JsonProperty("reward_id_5/td")]
        public PdEnums.ItemId RewardId5 { get; set; }

        /// <summary>
        /// Количество предметов 5
        /// </summary>
        [JsonProperty("reward_count_5/ui32")]
        public uint RewardCount5 { get; set; }

        /// <summary>
        /// Дата начала квеста
        /// </summary>
        [JsonProperty("quest_available_date/date")]
        public DateTime QuestAvailableDate { get; set; }

        /// <summary>
        /// Дата завершения квеста
        /// </summary>
        [JsonProperty("quest_complete_date/date")]
        public DateTime QuestCompleteDate { get; set; }

        /// <summary>
        /// Дата сбора награды
        /// </summary>
        [JsonProperty("quest_submit_date/date")]
        public DateTime QuestSubmitDate { get; set; }

        /// <summary>
        /// The override returns every reward slot and date to its default, so unused slots report a
        /// count of 0 and no item.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();
            
            // A quest awards at most five rewards, in slots 1 to 5; there is no place for a sixth
            // reward.
            QuestId = default;
            QuestIndex = 0;
            QuestStatus = TdEnums.QuestStatus.None;
            RewardId1 = default;
            RewardCount1 = 0;
            RewardId2 = default;
            RewardCount2 = 0;
            RewardId3 = default;
            RewardCount3 = 0;
            RewardId4 = default;
            RewardCount4 = 0;
            RewardId5 = default;
            RewardCount5 = 0;
            // A default DateTime is DateTime.MinValue, so a date that was never set is sent as
            // that value and not omitted.
            QuestAvailableDate = default;
            QuestCompleteDate = default;
            QuestSubmitDate = default;
        }
    }
}
