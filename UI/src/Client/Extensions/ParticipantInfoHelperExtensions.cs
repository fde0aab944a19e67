/*
 * Builds display names for report participants by checking the runtime type. Users get their
 * corporation tag plus their raw name, and the rest use their name as a localization key. Only NPC
 * participants get a level suffix, so any other kind shows the localized name alone.
 */
using QUATELOR.Localization;
using SA.Shared.Logic.Storable.Reports.Participants;
using UI.Helpers;

namespace Client.Extensions
{
    public static class ParticipantInfoHelperExtensions
    {
        public static string GetFullName(this ParticipantInfo info)
        {
            if (info is UserParticipantInfo participantInfo)
            {
                return CorporationsUIHelper.PrepareTagWithBracesAndSpace(participantInfo.Corporation) + participantInfo.Name;
            }

            return NLocaleSystem.GetString(info.Name);
        }

        public static string GetFullNameWithLevel(this ParticipantInfo info)
        {
            string fullName = info.GetFullName();

            if (!(info is NpcParticipantInfo participantInfo))
            {
                return fullName;
            }

            return fullName + " (" + participantInfo.Level.ToString() + ")" ;
        }
    }
}
