using System;
using System.Reflection;

namespace QUATELOR.Common
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The first type of the assembly with the given short name, whatever its namespace; null
        /// when there is none.
        /// </summary>
        public static Type FindTypeIgnoringNamespaces(this Assembly assembly, string typeName)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.Name == typeName)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
