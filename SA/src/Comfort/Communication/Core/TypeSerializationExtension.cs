/*
 * Holds the per-type member lists that ElementSerializerFactory uses in place of reflection. Also
 * provides helpers that construct collection and dictionary instances for given element types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AdvancedBinary.Core;

namespace Comfort.Communication.Core
{
    public static class TypeSerializationExtension
    {
        /// <summary>
        /// Static and filled without a lock; each type may be added only once.
        /// </summary>
        internal static readonly Dictionary<Type, MemberInfo[]> TypesWithCustomMembers = new Dictionary<Type, MemberInfo[]>();

        #region Public
        public static void AddTypeWithCustomMembers<T>(Func<Type, IEnumerable<MemberInfo>> membersProvider)
        {
            if (membersProvider == null)
                throw new ArgumentNullException("membersProvider");

            var type = typeof(T);
            // ToArray forces the check now, so a method or any other non-field, non-property
            // member throws NotSupportedException before anything is stored.
            var members = membersProvider(type)
                            .Select
                                (
                                    member =>
                                        {
                                            switch (member.MemberType)
                                            {
                                                case MemberTypes.Field:
                                                case MemberTypes.Property:
                                                    break;
                                                default:
                                                    throw new NotSupportedException(member.MemberType.ToString());
                                            }
                                            return member;
                                        }
                                )
                            .ToArray();

            if (members.Length < 1)
                throw new Exception("members must not be empty");

            // Dictionary.Add throws ArgumentException if the type was already registered.
            TypesWithCustomMembers.Add(type, members);
        }

        public static void RegisterDictionary<TKey, TValue>()
        {
            // The instance is discarded, so any effect comes from the SimpleDictionary
            // constructor. The key and value types get the same treatment through
            // RegisterCollection.
            new SimpleDictionary<TKey, TValue>();
            RegisterCollection<TKey>();
            RegisterCollection<TValue>();
        }

        
        public static void RegisterCollection<T>()
        {
            new SimpleCollection<T>(new T[0], 0);
        }
        #endregion
    }
}
