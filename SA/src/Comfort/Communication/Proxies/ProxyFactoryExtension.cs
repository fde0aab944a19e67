/*
 * Builds ProxyFactory delegates that take an id, a byte offset and a pipe, and create
 * delegate-typed proxies for remote calls with up to four parameters. Each delegate type or
 * interface method is reduced to its parameter types, and a serializer is requested for each type.
 * The public static Create of the matching generic proxy class is resolved once, when the factory
 * is built. An interface factory combines one factory per method and passes the resulting
 * delegates to a supplied constructor, while an unsupported arity or a missing serializer yields
 * null.
 */
using System;
using System.Linq;
using System.Reflection;
using AdvancedBinary.Core;
using Comfort.Communication.Core;
namespace Comfort.Communication.Proxies
{
	internal static class ProxyFactoryExtension
	{
		/// <summary>
		/// Only types with a void method named Invoke, such as delegate types, are handled here;
		/// interfaces and everything else give null.
		/// </summary>
		internal static ProxyFactory? CreateProxyFactory(this Type type, ICodeFactory codeFactory)
		{
			if (type.IsInterface)
			{
				return null;
			}

			var method = type.GetMethod("Invoke");
			if (method != null && method.ReturnType == typeof(void))
			{
				return TryGetProxy4ActionFactory(type, codeFactory, method);
			}

			return null;
		}

		internal static ProxyFactory? CreateProxyFactory4Interface(Type type, ICodeFactory codeFactory, Func<Delegate[], object> interfaceFactory)
		{
			// Identifier 0 means the interface is not in the types registry, so no proxy is built
			// for it.
			if (codeFactory.TypesRegistry.Identifier(type) == 0)
			{
				return null;
			}

			// Methods of base interfaces come first, so a method's position in this list is the
			// offset its proxy receives later.
			var methods = type.GetInterfaceMethods();
			var count = methods.Count;
			var types = new Type[count];
			var factories = new ProxyFactory?[count];
			for (var i = 0; i < count; i++)
			{
				var method = methods[i];
				var actionType = method.ToActionType();
				// A method with more than four parameters has no Action type, which makes the
				// whole interface unsupported.
				if (actionType == null)
				{
					return null;
				}

				types[i] = actionType;
				var methodFactory = TryGetProxy4ActionFactory(actionType, codeFactory, method);
				if (methodFactory == null)
				{
					return null;
				}

				factories[i] = methodFactory;
			}

			return new ProxyFactory((ref CommunicationId id, byte offset, IPipe pipe) =>
			{
				// A ref parameter can't be captured inside the Select lambda, so the id is copied
				// to a local first.
				var proxyId = id;
				// The incoming offset is replaced, and each method gets its position instead: for
				// methods A, B and C the proxies get offsets 0, 1 and 2 on every call of the
				// factory.
				offset = 0;
				return interfaceFactory(factories
					.Select(factory => factory!(ref proxyId, offset++, pipe))
					.Cast<Delegate>()
					.ToArray());
			});
		}

		/// <summary>
		/// Picks the overload for the method's parameter count; methodType is the delegate type the
		/// produced proxy must have, and five or more parameters give null.
		/// </summary>
		private static ProxyFactory? TryGetProxy4ActionFactory(Type methodType, ICodeFactory codeFactory, MethodBase methodBase)
		{
			var infos = methodBase.GetParameters();
			switch (infos.Length)
			{
				case 0:
					return GetProxy4ActionFactory(methodType, codeFactory);
				case 1:
				{
					var type0 = infos[0].ParameterType;
					return GetProxy4ActionFactory(methodType, codeFactory, type0);
				}
				case 2:
				{
					var type0 = infos[0].ParameterType;
					var type1 = infos[1].ParameterType;
					return GetProxy4ActionFactory(methodType, codeFactory, type0, type1);
				}
				case 3:
				{
					var type0 = infos[0].ParameterType;
					var type1 = infos[1].ParameterType;
					var type2 = infos[2].ParameterType;
					return GetProxy4ActionFactory(methodType, codeFactory, type0, type1, type2);
				}
				case 4:
				{
					var type0 = infos[0].ParameterType;
					var type1 = infos[1].ParameterType;
					var type2 = infos[2].ParameterType;
					var type3 = infos[3].ParameterType;
					return GetProxy4ActionFactory(methodType, codeFactory, type0, type1, type2, type3);
				}
				default:
					return null;
			}
		}

		private static ProxyFactory GetProxy4ActionFactory(Type methodType, ICodeFactory codeFactory)
		{
			return new ProxyFactory((ref CommunicationId id, byte offset, IPipe pipe) =>
			{
				// With no parameters there is nothing to serialize, so codeFactory is unused and
				// the delegate is bound to Execute on a fresh Proxy4Action.
				return Delegate.CreateDelegate(methodType, new Proxy4Action(ref id, offset, pipe), nameof(Proxy4Action.Execute));
			});
		}

		private static ProxyFactory? GetProxy4ActionFactory(Type methodType, ICodeFactory codeFactory, Type param0Type)
		{
			// The serializers are created once here and shared by every proxy this factory
			// produces.
			var serializer0 = codeFactory.CreateSerializer(param0Type);
			if (serializer0 == null)
			{
				return null;
			}

			var method = typeof(Proxy4ActionT<>).MakeGenericType(param0Type)
				.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
			return new ProxyFactory((ref CommunicationId id, byte offset, IPipe pipe) =>
			{
				// The argument order must match the Create signature: delegate type, id, offset,
				// pipe, then the serializers in parameter order.
				return method!.Invoke(null, new object[] { methodType, id, offset, pipe, serializer0 });
			});
		}

		private static ProxyFactory? GetProxy4ActionFactory(Type methodType, ICodeFactory codeFactory,
			Type param0Type, Type param1Type)
		{
			var serializer0 = codeFactory.CreateSerializer(param0Type);
			var serializer1 = codeFactory.CreateSerializer(param1Type);
			if (serializer0 == null || serializer1 == null)
			{
				return null;
			}

			var method = typeof(Proxy4ActionTT<,>).MakeGenericType(param0Type, param1Type)
				.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
			return new ProxyFactory((ref CommunicationId id, byte offset, IPipe pipe) =>
			{
				return method!.Invoke(null,
					new object[] { methodType, id, offset, pipe, serializer0, serializer1 });
			});
		}

		private static ProxyFactory? GetProxy4ActionFactory(Type methodType, ICodeFactory codeFactory,
			Type param0Type, Type param1Type, Type param2Type)
		{
			var serializer0 = codeFactory.CreateSerializer(param0Type);
			var serializer1 = codeFactory.CreateSerializer(param1Type);
			var serializer2 = codeFactory.CreateSerializer(param2Type);
			if (serializer0 == null || serializer1 == null || serializer2 == null)
			{
				return null;
			}

			var method = typeof(Proxy4ActionTTT<,,>).MakeGenericType(param0Type, param1Type, param2Type)
				.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
			return new ProxyFactory((ref CommunicationId id, byte offset, IPipe pipe) =>
			{
				return method!.Invoke(null,
					new object[] { methodType, id, offset, pipe, serializer0, serializer1, serializer2 });
			});
		}

		private static ProxyFactory? GetProxy4ActionFactory(Type methodType, ICodeFactory codeFactory,
			Type param0Type, Type param1Type, Type param2Type, Type param3Type)
		{
			var serializer0 = codeFactory.CreateSerializer(param0Type);
			var serializer1 = codeFactory.CreateSerializer(param1Type);
			var serializer2 = codeFactory.CreateSerializer(param2Type);
			var serializer3 = codeFactory.CreateSerializer(param3Type);
			if (serializer0 == null || serializer1 == null || serializer2 == null || serializer3 == null)
			{
				return null;
			}

			var method = typeof(Proxy4ActionTTTT<,,,>).MakeGenericType(param0Type, param1Type, param2Type, param3Type)
				.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
			return new ProxyFactory((ref CommunicationId id, byte offset, IPipe pipe) =>
			{
				return method!.Invoke(null, new object[]
				{
					methodType, id, offset, pipe, serializer0, serializer1, serializer2, serializer3
				});
			});
		}
	}
}
