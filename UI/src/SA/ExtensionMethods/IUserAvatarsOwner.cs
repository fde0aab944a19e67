/*
 * Holds avatar lookups in two dictionaries, one from user id to texture path and one from path to
 * Texture, plus a default icon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SA.ExtensionMethods
{
    public interface IUserAvatarsOwner
    {
        Dictionary<long, string> TexturePathsByIds { get; set; }
        Dictionary<string, Texture> TexturesByPaths { get; set; }

        Texture DefaultIcon { get; }
    }
}
