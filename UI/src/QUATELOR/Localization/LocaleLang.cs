/*
 * Language codes used by the localization system, plus OnlyIDs, a marker value that makes
 * NLocaleSystem.GetString return ids unchanged.
 */
namespace QUATELOR.Localization
{
    public class LocaleLang
    {
        public const string OnlyIDs = "Only IDs";
        public const string Ru = "ru";
        public const string En = "en";
        public const string De = "de";
        public const string Fr = "fr";
        public const string Es = "es";
        public const string It = "it";
        public const string Br = "br";
    }
}
