#region

using System;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Not sealed, unlike most module types; instances may be subclassed.
    /// </summary>
    [MessagePackObject]
    public class UserSystemModuleInfo
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSystemModuleInfo"/> class.
        /// </summary>
        public UserSystemModuleInfo()
        {
        }

        #endregion

        #region Ïåðåìåííûå è ñâîéñòâà

        /// <summary>
        /// Ôëàã, óêàçûâàþùèé íà òî, ÿâëÿåòñÿ ëè ôëàãîì ìåðæà.
        /// </summary>
        [Key(0)]
        public bool IsMerged { get; set; }

        /// <summary>
        /// Èäåíòèôèêàòîðû ÌÌÎ-ñåðâåðîâ (merge enabled, merge established, merge enabled 2...), íà êîòîðûõ èãðà÷ äîëæåí áûë áû îêàçàòüñÿ ïðè ñîåäèíåíèè ñ îñíîâíûì ìåðæåì
        /// </summary>
        [Key(1)]
        public string[] RealmHistory { get; set; }

        /// <summary>
        /// Êîëè÷åñòâî ëîãèíîâ â èãðó.
        /// </summary>
        [Key(2)]
        public int LoginCount { get; set; }

        /// <summary>
        /// Äàòà ïåðâîãî ëîãèíà â èãðó.
        /// </summary>
        /// <remarks>
        /// Äàííûå òèïà DateTime çàíèìàþò 8 áàéò â ïàìÿòè, âåäü êëàññ DateTime èíêàïñóëèðóåò â ñåáå, ïîìèìî äàòû è âðåìåíè, èñ÷èñëåííûå òèêè. 
        /// Ïðè ñåðèàëèçàöèè äàííûõ è îòïðàâêå èõ ïî ñåòè, ñåðèàëèçîâàííîå äåñÿòè÷íûé ÷èñëî òèêîâ çàíèìàåò áîëüøå 8 áàéò (äî 22-äåñÿòè÷íûõ ñ÷åé÷èê ôîðìàòà), 
        /// à ïîýòîìó ëó÷øå òîãî ïîëüçîâàòü Byte[8] - ìàññèâîì èç 8 áàéò è ïàðñèòü åãî â ñîîòâåòñòâóþùèé DateTime, 
        /// îäíàêî ïðè îáùåíèè ÷åðåç WebService (ASMX), äàííûå òèïà Byte[8] ïåðåäàâàòüñÿ *íå áóäóò* - íåîáõîäèìî áóäåò èñïîëüçîâàòü WCF. 
        /// Òåì íå ìåíåå, ÷òîáû íå ïåðåïèñûâàòü ôðåéìâîðê íà 4.0, îñòàâëÿþ çäåñü ñåðèàëèçîâàííûé ôîðìàò DateTime::Ticks - äåñÿòè÷íîå ÷èñëî. Âñå ðàâíî ôëåéìâîðê íà áàçå 2.0 äåëàòü s-î-÷-å-í-î íå ýòè÷íî.
        /// </remarks>
        [Key(3)]
        public DateTime FirstLoginTime { get; set; }

        /// <summary>
        /// Äàòà ïðåäûäóùåãî ëîãèíà â èãðó.
        /// </summary>
        [Key(4)]
        public DateTime PreviousLoginTime { get; set; }

        /// <summary>
        /// Äàòà ïîñëåäíåãî ëîãèíà â èãðó.
        /// </summary>
        [Key(5)]
        public DateTime LoginTime { get; set; }

        /// <summary>
        /// Äàòà ïîñëåäíåãî îáíîâëåíèÿ âðåìåíè.
        /// </summary>
        [Key(6)]
        public DateTime LastTimingsUpdate { get; set; }

        /// <summary>
        /// The last used TL process identifier
        /// </summary>
        [Key(7)]
        public int LastTimelineProcessId { get; set; }

        /// <summary>
        /// Информация об устройстве пользователя
        /// </summary>
        [Key(8)]
        public InstallationData InstallationData { get; set; }

        /// <summary>
        /// Push settings
        /// </summary>
        [Key(9)]
        public PushSettings PushSettings { get; set; }

        /// <summary>
        /// User report id
        /// </summary>
        [Key(10)]
        public Guid UserReportId { get; set; }

        /// <summary>
        /// User fleet presets
        /// </summary>
        [Key(11)]
        public UnitPresetSlotInfo[] FleetPresets { get; set; }

        /// <summary>
        /// Bookmarks info
        /// </summary>
        [Key(12)]        
        public BookmarksInfo Bookmarks { get; set; }

        /// <summary>
        /// Avatar Url
        /// </summary>
        [Key(13)]
        public string AvatarUrl { get; set; }

        /// <summary>
        /// Payments count
        /// </summary>
        [Key(14)]
        public int PayCount { get; set; }


        #endregion
    }
}
