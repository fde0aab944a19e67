using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SA.Common.SharedProviders;

namespace Client.SharedProviders
{
    /// <summary>
    /// Binds type names in JSON through Resolver, which maps an assembly name written in the JSON
    /// (for example one of the game's build) to a loaded assembly. Names the resolver does not map,
    /// or whose type is not in the mapped assembly, bind as Json.NET's default binder does. Only the
    /// game's own types (of the shared and client assemblies, also as arrays and nullables) are
    /// admitted; a name of any other type is refused, so data from outside makes no other type.
    /// </summary>
    public class ClientSerializationBinder : DefaultSerializationBinder
    {
        public static Func<string, string, Assembly> Resolver { get; set; }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly assembly = Resolver != null && assemblyName != null ? Resolver(assemblyName, typeName) : null;
            Type type = assembly != null ? assembly.GetType(typeName) : null;
            type = type ?? base.BindToType(assemblyName, typeName);
            if (!IsGameType(type))
                throw new JsonSerializationException($"Type {typeName}, {assemblyName} is not one of the game's types.");
            return type;
        }

        private static bool IsGameType(Type type)
        {
            if (type.HasElementType)
                return IsGameType(type.GetElementType());
            bool own = type.Assembly == typeof(ClientSerializationBinder).Assembly || type.Assembly == typeof(SharedJson).Assembly
                       || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>));
            return own && type.GetGenericArguments().All(IsGameType);
        }
    }
}
