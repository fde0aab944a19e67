using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace GameSettings
{
    /// <summary>
    /// Loads the JSON settings that the build embeds as text assets under Resources.
    /// </summary>
    public static class SettingsLoader
    {
        /// <summary>
        /// An entry of a settings list that maps a type (an enum value) to a resource path.
        /// </summary>
        public interface IPathByTypeSource
        {
            string Path { get; }

            object Type { get; }
        }

        public static T DeserializeJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Deserializes the text asset at the Resources path; a missing asset gives default(T).
        /// </summary>
        public static T Load<T>(string resourcePath)
        {
            var asset = UnityEngine.Resources.Load<TextAsset>(resourcePath);
            if (asset == null)
            {
                uLogger.Log("Settings not found: " + resourcePath, uLogLevel.Error);
                return default(T);
            }

            return DeserializeJson<T>(asset.text);
        }

        /// <summary>
        /// Reads a list of sources and maps each one's type to its path; a repeated type keeps the
        /// last path.
        /// </summary>
        public static Dictionary<TType, string> LoadPathByType<TSource, TType>(string resourcePath)
            where TSource : IPathByTypeSource
        {
            var result = new Dictionary<TType, string>();
            var sources = Load<List<TSource>>(resourcePath);
            if (sources == null)
            {
                return result;
            }

            foreach (var source in sources)
            {
                if (source != null && source.Type is TType)
                {
                    result[(TType)source.Type] = source.Path;
                }
            }

            return result;
        }
    }
}
