/*
 * Builds display names for battle report opponents. Users get their corporation tag prefix plus
 * their raw name. Other opponents have their name looked up as a localization key, and only they
 * get a level suffix.
 */
using QUATELOR.Localization;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using UI.Helpers;

namespace Client.Extensions
{
    
    public static class OpponentHelperExtensions
    {
        
        public static string GetFullName(this BattleReport.Opponent info)
        {
            if (info.Type == BattleReport.OpponentType.User)
            {
                return CorporationsUIHelper.PrepareTagWithBracesAndSpace(info.UserCorporation) + info.UserName;
            }
            
            return NLocaleSystem.GetString(info.UserName);
        }

        public static string GetFullNameWithLevel(this BattleReport.Opponent info)
        {
            string fullName = info.GetFullName();
            
            if (info.Type == BattleReport.OpponentType.User)
            {
                return fullName;
            }

            // For example, a localized name "Raider" with level 5 becomes "Raider (5)".
            return fullName + " (" + info.Level.ToString() + ")" ;
        }
    }
}
