/*
 * Resolves type names to Type objects and caches each result by name, null results included, so a
 * name that fails is not searched again. Type.GetType is tried first, then a scan of every loaded
 * assembly's types.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace SA.Common.Misc
{
    public static class TypeUtils
    {
        private static readonly ConcurrentDictionary<string, Type> Cache = new ConcurrentDictionary<string, Type>();

        /// <summary>
        /// Finds a type by assembly-qualified or full name, or else by full or simple name among
        /// the loaded assemblies. Returns null when nothing matches.
        /// </summary>
        public static Type GetType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            // Under concurrent calls Find may run more than once for one name, but only one result
            // is kept.
            return Cache.GetOrAdd(typeName, Find);
        }

        private static Type Find(string typeName)
        {
            var type = Type.GetType(typeName, false);
            if (type != null)
                return type;

            var types = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly =>
                {
                    try
                    {
                        return assembly.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        // Keeps the types that did load when others in the assembly fail, instead
                        // of losing the whole assembly.
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .ToArray();
            // A full-name match wins over a simple-name match; among equal matches the first one
            // found is returned.
            return types.FirstOrDefault(t => t.FullName == typeName)
                   ?? types.FirstOrDefault(t => t.Name == typeName);
        }
    }
}
