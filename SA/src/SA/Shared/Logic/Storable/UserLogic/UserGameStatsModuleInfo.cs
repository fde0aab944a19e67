#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// ×àñòíàÿ èíôîðìàöèÿ î ïîëüçîâàòåëå, ïðèíàäëåæàùàÿ ìîäóëþ "Èãðà".
    /// </summary>
    [MessagePackObject]
    public sealed class UserGameStatsModuleInfo
    {
        /// <summary>
        /// Name is null and every flag is false until assigned; Rights starts at 0.
        /// </summary>
        public UserGameStatsModuleInfo()
        {
        }

        /// <summary>
        /// Èìÿ èãðîêà.
        /// </summary>
        [Key(0)]
        public string Name { get; set; }

        /// <summary>
        /// Ôëàã, óêàçûâàþùèé íà òî, áûëî ëè ïîëüçîâàòåëåì øàðæåíî èìÿ.
        /// </summary>
        [Key(1)]
        public bool CustomNameEntered { get; set; }

        /// <summary>
        /// Ôëàã, óêàçûâàþùèé íà òî, ÿâëÿåòñÿ ëè ïîëüçîâàòåëü àäìèíèñòðàòîðîì.
        /// </summary>
        [Key(2)]
        public bool Admin { get; set; }

        /// <summary>
        /// User rights mask
        /// </summary>
        [Key(3)]
        public int Rights { get; set; }
    }
}
