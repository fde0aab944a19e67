using System;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace Client.SharedProviders
{
    /// <summary>
    /// Binds type names in JSON through Resolver, which maps an assembly name written in the JSON
    /// (for example one of the game's build) to a loaded assembly. Names the resolver does not map,
    /// or whose type is not in the mapped assembly, bind as Json.NET's default binder does.
    /// </summary>
    public class ClientSerializationBinder : DefaultSerializationBinder
    {
        public static Func<string, string, Assembly> Resolver { get; set; }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly assembly = Resolver != null && assemblyName != null ? Resolver(assemblyName, typeName) : null;
            Type type = assembly != null ? assembly.GetType(typeName) : null;
            return type ?? base.BindToType(assemblyName, typeName);
        }
    }
}
