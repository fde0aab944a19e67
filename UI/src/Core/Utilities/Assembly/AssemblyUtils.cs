using System;

namespace Core.Utilities.Assembly
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// The type of that full name from any assembly loaded in the domain; null when none has it.
        /// </summary>
        public static Type FindTypeFromLoadedAssemblies(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName, false);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
