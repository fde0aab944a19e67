/*
 * Names settings screen modes, including separate system and chat language modes.
 */
namespace UI.NScreens
{
    public enum SettingsMode
    {
        PlayerSettings,
        Language,
        Parameters,
        Community,
        Avatar,
        Notifications,
        LanguageSystem,
        LanguageChat
    }
}
