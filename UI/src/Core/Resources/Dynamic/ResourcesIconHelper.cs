using UnityEngine;

namespace Core.Resources.Dynamic
{
    /// <summary>
    /// Icons that ship inside the client's resources. The default user avatar is the picture the
    /// avatar owners (chat, friend search) show while a user's own avatar is not loaded; it is
    /// loaded once, on first use, from the same path the avatar cache uses.
    /// </summary>
    public static class ResourcesIconHelper
    {
        private const string DefaultUserAvatarPath = "DynamicContent/Textures/Userpics/basic_avatar";

        private static Texture _defaultUserAvatarIcon;

        public static Texture DefaultUserAvatarIcon
        {
            get
            {
                if (_defaultUserAvatarIcon == null)
                {
                    _defaultUserAvatarIcon = MainResources.GetResourceDirectStatic<Texture>(DefaultUserAvatarPath);
                }

                return _defaultUserAvatarIcon;
            }
        }
    }
}
