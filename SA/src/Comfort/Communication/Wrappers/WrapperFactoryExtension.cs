/*
 * Builds WrapperFactory delegates that turn a target object into an IWrapper able to replay
 * serialized calls on it. Interfaces are expanded into one action factory per method and combined
 * under Wrapper4Interface; void delegate types get a single action factory chosen by parameter
 * count. Every factory needs a nonzero registry id and a deserializer for each parameter, all
 * resolved once when the factory is built, and any missing piece makes the factory null, marking
 * the type as unsupported. One-parameter actions taking a Result<> also get a fallback value
 * handed to the delegate on Drop.
 */
using System;
using System.Linq;
using System.Reflection;
using AdvancedBinary.Core;
using Comfort.Common;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal static class WrapperFactoryExtension
    {
        internal static WrapperFactory CreateWrapperFactory(this Type type, ICodeFactory codeFactory)
        {
            if (type.IsInterface)
            {
                return CreateWrapperFactory4Interface(type, codeFactory);
            }

            // Any type with a public void Invoke method is treated as an action; the type itself
            // serves as both the registry key and the method whose parameters are read.
            var method = type.GetMethod("Invoke");
            if (method != null && method.ReturnType == typeof(void))
            {
                return TryCreateActionWrapperFactory(type, codeFactory, method);
            }
            return null;
        }

        private static WrapperFactory CreateWrapperFactory4Interface(Type type, ICodeFactory codeFactory)
        {
            var registryId = codeFactory.TypesRegistry.Identifier(type);
            // Id 0 means the interface is not in the registry, and then no factory is made.
            if (registryId == 0)
            {
                return null;
            }

            var methods = type.GetInterfaceMethods();
            var length = methods.Count;
            var actionTypes = new Type[length];
            var factories = new WrapperFactory[length];
            // If any method has no Action shape or no factory, the whole interface is unsupported
            // rather than partly wrapped.
            for (var i = 0; i < length; i++)
            {
                var method = methods[i];
                var actionType = method.ToActionType();
                if (actionType == null)
                {
                    return null;
                }
                actionTypes[i] = actionType;
                factories[i] = TryCreateActionWrapperFactory(actionType, codeFactory, method);
                if (factories[i] == null)
                {
                    return null;
                }
            }

            // Binds each method to the target object and wraps it with its prepared factory. index
            // is local to each call, and ToArray runs the Select once in method order, so wrapper
            // i always belongs to methods[i], matching the index byte Wrapper4Interface reads.
            return new WrapperFactory((obj) =>
            {
                var index = 0;
                return new Wrapper4Interface(registryId, methods.Select(info =>
                {
                    var action = Delegate.CreateDelegate(actionTypes[index], obj, info);
                    var factory = factories[index];
                    index++;
                    return factory(action);
                }).ToArray());
            });
        }

        /// <summary>
        /// methodType is the type looked up in the registry, either the delegate type itself or the
        /// Action shape of an interface method, while methodBase supplies the parameter types.
        /// Counts above four throw CommunicationException naming the reflected type.
        /// </summary>
        private static WrapperFactory TryCreateActionWrapperFactory(Type methodType, ICodeFactory codeFactory, MethodBase methodBase)
        {
            var parameters = methodBase.GetParameters();
            switch (parameters.Length)
            {
                case 0:
                    return CreateWrapperFactory4Action(methodType, codeFactory);
                case 1:
                    {
                        var param0Type = parameters[0].ParameterType;
                        return CreateWrapperFactory4Action(methodType, codeFactory, param0Type);
                    }
                case 2:
                    {
                        var param0Type = parameters[0].ParameterType;
                        var param1Type = parameters[1].ParameterType;
                        return CreateWrapperFactory4Action(methodType, codeFactory, param0Type, param1Type);
                    }
                case 3:
                    {
                        var param0Type = parameters[0].ParameterType;
                        var param1Type = parameters[1].ParameterType;
                        var param2Type = parameters[2].ParameterType;
                        return CreateWrapperFactory4Action(methodType, codeFactory, param0Type, param1Type, param2Type);
                    }
                case 4:
                    {
                        var param0Type = parameters[0].ParameterType;
                        var param1Type = parameters[1].ParameterType;
                        var param2Type = parameters[2].ParameterType;
                        var param3Type = parameters[3].ParameterType;
                        return CreateWrapperFactory4Action(methodType, codeFactory, param0Type, param1Type, param2Type, param3Type);
                    }
                default:
                    throw new CommunicationException($"Can't create wrapper factory for action:{methodBase.ReflectedType}");
            }
        }

        private static WrapperFactory CreateWrapperFactory4Action(Type methodType, ICodeFactory codeFactory)
        {
            var id = codeFactory.TypesRegistry.Identifier(methodType);
            if (id == 0)
            {
                return null;
            }

            // A null target yields a null wrapper instead of a wrapper around nothing.
            return (obj) => obj == null ? null : new Wrapper4Action(id, (Delegate)obj);
        }

        private static WrapperFactory CreateWrapperFactory4Action(Type methodType, ICodeFactory codeFactory, Type param0Type)
        {
            var id = codeFactory.TypesRegistry.Identifier(methodType);
            if (id == 0)
            {
                return null;
            }

            // The deserializer is created once here and shared by every wrapper this factory
            // makes.
            var deserializer0 = codeFactory.CreateDeserializer(param0Type);
            if (deserializer0 == null)
            {
                return null;
            }

            // Only the one-parameter form gets a drop value; for non-Result parameters it is null
            // and Drop in Wrapper4ActionT just clears the fields.
            Func<object> dropDeserializer = GetDropResultDeserializer(param0Type);
            return (obj) => obj == null ? null : new Wrapper4ActionT(id, (Delegate)obj, deserializer0, dropDeserializer);
        }

        private static WrapperFactory CreateWrapperFactory4Action(Type methodType, ICodeFactory codeFactory, Type param0Type, Type param1Type)
        {
            var id = codeFactory.TypesRegistry.Identifier(methodType);
            if (id == 0)
            {
                return null;
            }

            var deserializer0 = codeFactory.CreateDeserializer(param0Type);
            var deserializer1 = codeFactory.CreateDeserializer(param1Type);
            // Both deserializers are built before the check, so one unsupported parameter type
            // makes the whole factory null.
            if (deserializer0 == null || deserializer1 == null)
            {
                return null;
            }

            return (obj) => obj == null ? null : new Wrapper4ActionTT(id, (Delegate)obj, deserializer0, deserializer1);
        }

        private static WrapperFactory CreateWrapperFactory4Action(Type methodType, ICodeFactory codeFactory, Type param0Type, Type param1Type, Type param2Type)
        {
            var id = codeFactory.TypesRegistry.Identifier(methodType);
            if (id == 0)
            {
                return null;
            }

            var deserializer0 = codeFactory.CreateDeserializer(param0Type);
            var deserializer1 = codeFactory.CreateDeserializer(param1Type);
            var deserializer2 = codeFactory.CreateDeserializer(param2Type);
            if (deserializer0 == null || deserializer1 == null || deserializer2 == null)
            {
                return null;
            }

            return (obj) => obj == null ? null : new Wrapper4ActionTTT(id, (Delegate)obj, deserializer0, deserializer1, deserializer2);
        }

        private static WrapperFactory CreateWrapperFactory4Action(Type methodType, ICodeFactory codeFactory, Type param0Type, Type param1Type, Type param2Type, Type param3Type)
        {
            var id = codeFactory.TypesRegistry.Identifier(methodType);
            if (id == 0)
            {
                return null;
            }

            var deserializer0 = codeFactory.CreateDeserializer(param0Type);
            var deserializer1 = codeFactory.CreateDeserializer(param1Type);
            var deserializer2 = codeFactory.CreateDeserializer(param2Type);
            var deserializer3 = codeFactory.CreateDeserializer(param3Type);
            if (deserializer0 == null || deserializer1 == null || deserializer2 == null || deserializer3 == null)
            {
                return null;
            }

            return (obj) => obj == null ? null : new Wrapper4ActionTTTT(id, (Delegate)obj, deserializer0, deserializer1, deserializer2, deserializer3);
        }

        /// <summary>
        /// For a closed Result&lt;&gt; parameter, builds one instance through
        /// Activator.CreateInstance with its public Error property set to "disconnected": for
        /// Action&lt;Result&lt;int&gt;&gt; that is a Result&lt;int&gt; carrying that error, while
        /// for Action&lt;int&gt; the method returns null. The closure returns the same instance
        /// every time, so every wrapper from one factory shares it.
        /// </summary>
        private static Func<object> GetDropResultDeserializer(Type paramType)
        {
            if (!paramType.IsGenericType || paramType.GetGenericTypeDefinition() != typeof(Result<>))
            {
                return null;
            }

            var result = Activator.CreateInstance(paramType);
            paramType.GetProperty("Error", BindingFlags.Public | BindingFlags.Instance).SetValue(result, "disconnected", null);
            return () => result;
        }
    }
}
