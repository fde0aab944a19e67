/*
 * Builds a types registry from RemoteProcedureAttribute markers: the array overloads scan every
 * type in the assembly that holds User, while the dictionary overload takes explicit type lists
 * per category. Get decides per type and category whether a type is marked, then expands marked
 * interfaces into one Action shape per method and marked delegates into their delegate-typed
 * parameters. Unmarked types contribute Action shapes for their own marked void instance methods
 * instead. TryAddMethod and TryAdd recurse through delegate parameters, with a per-thread set
 * stopping self-referencing cycles. The collected types are deduplicated and sorted by full name
 * before the registry is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SA.Shared.Logic.Modules.UserLogic;

namespace Comfort.Communication
{
    public static class TypesRegistryFactory
    {
        /// <summary>
        /// Each generic overload only packs its attribute types into an array; their order does not
        /// matter because CreateRegistry(Type[]) sorts them.
        /// </summary>
        public static ITypesRegistry CreateRegistry<T0>() where T0 : RemoteProcedureAttribute
        {
            var categories = new Type[]
            {
                typeof(T0)
            };

            return CreateRegistry(categories);
        }

        public static ITypesRegistry CreateRegistry<T0, T1>() where T0 : RemoteProcedureAttribute where T1 : RemoteProcedureAttribute
        {
            var categories = new Type[]
            {
                typeof(T0),
                typeof(T1),
            };

            return CreateRegistry(categories);
        }

        public static ITypesRegistry CreateRegistry<T0, T1, T2>() where T0 : RemoteProcedureAttribute where T1 : RemoteProcedureAttribute where T2 : RemoteProcedureAttribute
        {
            var categories = new Type[]
            {
                typeof(T0),
                typeof(T1),
                typeof(T2),
            };

            return CreateRegistry(categories);
        }

        /// <summary>
        /// Both arrays are sorted by full name, so the result does not depend on argument order or
        /// on the order reflection returns types: CreateRegistry&lt;B, A&gt;() and
        /// CreateRegistry&lt;A, B&gt;() both pass categories [A, B].
        /// </summary>
        public static ITypesRegistry CreateRegistry(Type[] categories)
        {
            categories = categories.OrderBy(category => category.FullName).ToArray();
            var sortedTypes = Enumerate(categories).OrderBy(item => item.FullName).ToArray();

            return new TypesRegistry(categories, sortedTypes);
        }

        /// <summary>
        /// Uses the given types instead of scanning the assembly; each key is a category attribute
        /// type and its value lists the types to check under it. Keys are passed on in the
        /// dictionary's enumeration order, while the collected types are sorted by full name.
        /// </summary>
        public static ITypesRegistry CreateRegistry(Dictionary<Type, Type[]> categories)
        {
            var list = new List<Type>();
            foreach (var pair in categories)
            {
                foreach (var type in pair.Value)
                {
                    Get(type, list, pair.Key);
                }
                // A second pass checks the public nested types of each listed type, one level
                // deep, so nested declarations need not be listed separately; the containment
                // checks keep a type found twice to one entry.
                foreach (var type in pair.Value)
                {
                    var nestedTypes = type.GetNestedTypes();
                    foreach (var nestedType in nestedTypes)
                    {
                        Get(nestedType, list, pair.Key);
                    }
                }
            }

            var sortedTypes = list.OrderBy(item => item.FullName).ToArray();
            return new TypesRegistry(categories.Keys.ToArray(), sortedTypes);
        }

        /// <summary>
        /// Checks every type of the assembly once per category; a type marked with the plain base
        /// attribute matches every category, and the containment check in Get keeps it to one
        /// entry.
        /// </summary>
        private static IEnumerable<Type> Enumerate(Type[] attributeTypes)
        {
            var list = new List<Type>();
            var assembly = typeof(User).Assembly;
            var types = assembly.GetTypes();
            foreach (var attributeType in attributeTypes)
            {
                foreach (var type in types)
                {
                    Get(type, list, attributeType);
                }
            }
            return list;
        }

        /// <summary>
        /// Resolves one type for one category. A type-level attribute that is neither an instance
        /// of the category nor exactly the base RemoteProcedureAttribute ends the walk, so that
        /// type's marked methods are not examined either. Unmarked types fall through to Parse,
        /// which looks at their methods instead.
        /// </summary>
        private static void Get(Type type, ICollection<Type> list, Type attributeType)
        {
            var remoteProcedure = (RemoteProcedureAttribute)Attribute.GetCustomAttribute(type, typeof(RemoteProcedureAttribute));
            if (remoteProcedure != null)
            {
                if (!attributeType.IsInstanceOfType(remoteProcedure) && remoteProcedure.GetType() != typeof(RemoteProcedureAttribute))
                {
                    return;
                }

                if (!list.Contains(type))
                {
                    list.Add(type);
                }

                // Marked interfaces contribute one Action shape per method; any other marked type
                // is treated as a delegate and contributes its delegate-typed parameters.
                if (type.IsInterface)
                {
                    ParseInterface(type, list);
                }
                else
                {
                    ParseMethod(type, list);
                }
            }
            else
            {
                Parse(type, list, attributeType);
            }
        }

        /// <summary>
        /// Only a void Invoke is walked; the delegate type itself was already added by Get, so only
        /// delegate-typed parameters are added here.
        /// </summary>
        private static void ParseMethod(Type type, ICollection<Type> list)
        {
            var invokeMethod = type.GetMethod("Invoke");
            if (invokeMethod == null || invokeMethod.ReturnType != typeof(void))
            {
                return;
            }
            foreach (var paramType in invokeMethod.GetParameters().Select(param => param.ParameterType))
            {
                TryAdd(paramType, list);
            }
        }

        /// <summary>
        /// Base interfaces are walked before the type's own methods. GetInterfaces already returns
        /// the whole inherited set, so the recursion revisits some interfaces, and the containment
        /// checks absorb the repeats.
        /// </summary>
        private static void ParseInterface(Type type, ICollection<Type> list)
        {
            var interfaceTypes = type.GetInterfaces();
            foreach (var interfaceType in interfaceTypes)
            {
                ParseInterface(interfaceType, list);
            }

            var methods = type.GetMethods();
            foreach (var method in methods)
            {
                TryAddMethod(method, list);
            }
        }

        /// <summary>
        /// Only void instance methods declared on this type itself, public or not, are considered;
        /// inherited and static methods are skipped. A method matches on the same rule as a type:
        /// its attribute is an instance of the category or exactly the base attribute.
        /// </summary>
        private static void Parse(Type type, ICollection<Type> list, Type attributeType)
        {
            var methods = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(method => method.ReturnType == typeof(void));

            foreach (var method in methods)
            {
                var attribute = (RemoteProcedureAttribute)Attribute.GetCustomAttribute(method, typeof(RemoteProcedureAttribute));
                if (attribute != null)
                {
                    if (attributeType.IsInstanceOfType(attribute) || attribute.GetType() == typeof(RemoteProcedureAttribute))
                    {
                        TryAddMethod(method, list);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a method to the Action type with the same parameter types, for example void
        /// Move(int x, string s) to Action&lt;int, string&gt;, after first registering any
        /// parameter that is itself a void-Invoke type. Methods with more than four parameters
        /// reach no case and throw NotImplementedException.
        /// </summary>
        private static void TryAddMethod(MethodInfo method, ICollection<Type> list)
        {
            Type type = null;
            var parameters = method.GetParameters();

            switch (parameters.Length)
            {
                case 0:
                    type = typeof(Action);
                    break;
                case 1:
                    {
                        var type0 = parameters[0].ParameterType;
                        TryAdd(type0, list);
                        type = typeof(Action<>).MakeGenericType(type0);
                    }
                    break;
                case 2:
                    {
                        var type0 = parameters[0].ParameterType;
                        TryAdd(type0, list);

                        var type1 = parameters[1].ParameterType;
                        TryAdd(type1, list);

                        type = typeof(Action<,>).MakeGenericType(type0, type1);
                    }
                    break;
                case 3:
                    {
                        var type0 = parameters[0].ParameterType;
                        TryAdd(type0, list);

                        var type1 = parameters[1].ParameterType;
                        TryAdd(type1, list);

                        var type2 = parameters[2].ParameterType;
                        TryAdd(type2, list);

                        type = typeof(Action<,,>).MakeGenericType(type0, type1, type2);
                    }
                    break;
                case 4:
                    {
                        var type0 = parameters[0].ParameterType;
                        TryAdd(type0, list);

                        var type1 = parameters[1].ParameterType;
                        TryAdd(type1, list);

                        var type2 = parameters[2].ParameterType;
                        TryAdd(type2, list);

                        var type3 = parameters[3].ParameterType;
                        TryAdd(type3, list);

                        type = typeof(Action<,,,>).MakeGenericType(type0, type1, type2, type3);
                    }
                    break;
            }

            if (type == null)
            {
                throw new NotImplementedException();
            }

            // Duplicate shapes, such as two methods each taking a single int, collapse into one
            // Action<int> entry.
            if (list.Contains(type))
            {
                return;
            }

            list.Add(type);
        }

        /// <summary>
        /// Adds a parameter type only when it has a public void Invoke method, then walks that
        /// Invoke's parameters through TryAddMethod: an Action&lt;Action&lt;string&gt;&gt;
        /// parameter registers Action&lt;Action&lt;string&gt;&gt; and Action&lt;string&gt;, while
        /// string itself has no Invoke and is ignored.
        /// </summary>
        private static void TryAdd(Type type, ICollection<Type> list)
        {
            var invokeMethod = type.GetMethod("Invoke");
            if (invokeMethod == null || invokeMethod.ReturnType != typeof(void))
            {
                return;
            }

            if (!list.Contains(type))
            {
                list.Add(type);
            }

            // A delegate that takes itself is not walked again inside its own walk.
            if (!(walkingTypes ?? (walkingTypes = new HashSet<Type>())).Add(type))
            {
                return;
            }

            try
            {
                TryAddMethod(invokeMethod, list);
            }
            finally
            {
                walkingTypes.Remove(type);
            }
        }

        /// <summary>
        /// Set of delegate types currently being walked on this thread; ThreadStatic gives each
        /// thread its own set, created lazily in TryAdd because a ThreadStatic field initializer
        /// would only run on the first thread.
        /// </summary>
        [ThreadStatic]
        private static HashSet<Type> walkingTypes;
    }

    public static class TypesRegistryFactoryExclusions
    {
        public static readonly HashSet<string> ExcludedAssemlies = new HashSet<string>();
    }
}
