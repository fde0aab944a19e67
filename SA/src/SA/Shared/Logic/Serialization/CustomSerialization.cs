/*
 * Registers the dictionary types the serializer handles. For each of the seven key/value pairings
 * listed in Init, KeyValuePair is first described to TypeSerializationExtension by a chosen set of
 * its fields, and then the dictionary type itself is registered.
 */
using Comfort.Communication.Core;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SA.Shared.Logic.Serialization
{
    public static class CustomSerialization
    {
        public static void Init()
        {
            RegisterDictionary<string, object>();
            RegisterDictionary<byte,uint>();
            RegisterDictionary<SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string>();
            RegisterDictionary<string,string>();
            RegisterDictionary<int, int>();
            RegisterDictionary<string, int>();
            RegisterDictionary<long, bool>();
        }

        static void RegisterDictionary<TKey,TValue>()
        {
            // Only non-public instance fields that are neither readonly nor const become the
            // pair's serialized members.
            TypeSerializationExtension.AddTypeWithCustomMembers<KeyValuePair<TKey, TValue>>(t =>
                                                                                            t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                                                                                               .Where(fi => !fi.IsInitOnly && !fi.IsLiteral)
                                                                                               .Cast<MemberInfo>());
            TypeSerializationExtension.RegisterDictionary<TKey, TValue>();
        }
    }
}
