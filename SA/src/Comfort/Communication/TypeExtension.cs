/*
 * Reflection helpers for the communication layer turn a method into the Action type of its
 * parameters, and list and index interface methods with base interfaces first. They also hash the
 * registered types into a protocol CRC and checksum, and write or read a type by assembly and type
 * name. The hash expands delegates and registered interfaces into their parameter types, and it
 * tracks the types under expansion per thread to stop recursion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SA.Shared.Logic.Modules.UserLogic;
namespace Comfort.Communication
{
	internal static class TypeExtension
	{
		/// <summary>
		/// Return types are ignored, so int F(string) and void G(string) both map to
		/// Action&lt;string&gt;; five or more parameters give null.
		/// </summary>
		public static Type ToActionType(this MethodInfo info)
		{
			var parameters = info.GetParameters();
			switch (parameters.Length)
			{
				case 0:
					return typeof(Action);
				case 1:
					return typeof(Action<>).MakeGenericType(parameters[0].ParameterType);
				case 2:
					return typeof(Action<,>).MakeGenericType(
						parameters[0].ParameterType,
						parameters[1].ParameterType);
				case 3:
					return typeof(Action<,,>).MakeGenericType(
						parameters[0].ParameterType,
						parameters[1].ParameterType,
						parameters[2].ParameterType);
				case 4:
					return typeof(Action<,,,>).MakeGenericType(
						parameters[0].ParameterType,
						parameters[1].ParameterType,
						parameters[2].ParameterType,
						parameters[3].ParameterType);
			}

			return null;
		}

		public static List<MethodInfo> GetInterfaceMethods(this Type type)
		{
			var methods = new List<MethodInfo>();
			GetInterfaceMethods(type, methods);
			return methods;
		}

		/// <summary>
		/// Base interfaces are visited before the type's own methods, and this fixes the order used
		/// for proxy offsets.
		/// </summary>
		private static void GetInterfaceMethods(Type type, List<MethodInfo> methods)
		{
			foreach (var baseInterface in type.GetInterfaces())
			{
				GetInterfaceMethods(baseInterface, methods);
			}

			methods.AddRange(type.GetMethods());
		}

		public static Dictionary<MethodBase, int> GetInterfaceMapping(this Type type, Type interfaceType)
		{
			var methods = new List<MethodBase>();
			GetInterfaceMapping(type, interfaceType, methods);
			var index = 0;
			return methods.ToDictionary(item => item, item => index++);
		}

		private static void GetInterfaceMapping(Type type, Type interfaceType, List<MethodBase> methods)
		{
			foreach (var baseInterface in interfaceType.GetInterfaces())
			{
				GetInterfaceMapping(type, baseInterface, methods);
			}

			var mapping = type.GetInterfaceMap(interfaceType);
			methods.AddRange(mapping.TargetMethods);
		}

		/// <summary>
		/// XOR and addition are both order-independent, so the result does not depend on the order
		/// in which the dictionary is enumerated; each key is truncated to int before use.
		/// </summary>
		public static int CalculateCrc(this IDictionary<long, Type> dictionary, ref int checkSum)
		{
			var crc = 0;
			foreach (var pair in dictionary)
			{
				crc ^= (int)pair.Key * 8967532;
				checkSum = checkSum + (int)pair.Key;
				crc ^= pair.Value.CalculateCrc(dictionary, ref checkSum);
			}

			return crc;
		}

		/// <summary>
		/// Each thread gets its own set, and ThreadStatic fields are not initialized per thread,
		/// hence the lazy creation below.
		/// </summary>
		[ThreadStatic]
		private static HashSet<Type> expandingTypes;

		private static int CalculateCrc(this Type type, IDictionary<long, Type> dictionary, ref int checkSum)
		{
			// A delegate or interface that takes itself is not expanded again inside its own walk.
			if (!(expandingTypes ?? (expandingTypes = new HashSet<Type>())).Add(type))
			{
				return type.Name.CalculateCrc(ref checkSum);
			}

			try
			{
				return type.CalculateTypeCrc(dictionary, ref checkSum);
			}
			finally
			{
				// Removing the type afterwards lets a later occurrence that is not nested inside
				// it be expanded in full again.
				expandingTypes.Remove(type);
			}
		}

		private static int CalculateTypeCrc(this Type type, IDictionary<long, Type> dictionary, ref int checkSum)
		{
			var crc = type.Name.CalculateCrc(ref checkSum);
			var method = type.GetMethod("Invoke");
			if (method != null && method.ReturnType == typeof(void))
			{
				crc ^= method.CalculateCrc(dictionary, ref checkSum);
			}
			else if (type.IsInterface && dictionary.Values.SingleOrDefault(value => value == type) != null)
			{
				// Only interfaces that are themselves registered are expanded; the values are
				// unique when built by TypesRegistry, so SingleOrDefault finds at most one.
				foreach (var methodInfo in type.GetInterfaceMethods())
				{
					crc ^= methodInfo.Name.CalculateCrc(ref checkSum);
					crc ^= methodInfo.CalculateCrc(dictionary, ref checkSum);
				}
			}

			return crc;
		}

		/// <summary>
		/// Only parameter types count, not the method's name or return type, and their order makes
		/// no difference.
		/// </summary>
		private static int CalculateCrc(this MethodInfo info, IDictionary<long, Type> dictionary, ref int checkSum)
		{
			var crc = 0;
			var parameterTypes = info.GetParameters().Select(param => param.ParameterType)
				;
			foreach (var parameterType in parameterTypes)
			{
				crc ^= parameterType.CalculateCrc(dictionary, ref checkSum);
			}

			return crc;
		}

		/// <summary>
		/// For "ab", crc is 'a'*8967532 XOR 'b'*8967532 and checkSum grows by 97+98 = 195; a
		/// repeated character cancels in crc but still adds to checkSum.
		/// </summary>
		private static int CalculateCrc(this string typeName, ref int checkSum)
		{
			var crc = 0;
			foreach (var c in typeName)
			{
				crc ^= c * 8967532;
				checkSum = checkSum + c;
			}

			return crc;
		}

		public static void Write(this BinaryWriter writer, Type type)
		{
			var assemblyName = type.Assembly.FullName;
			var typeName = type.FullName;
			writer.Write(assemblyName);
			writer.Write(typeName);
		}

		public static Type ReadType(this BinaryReader reader)
		{
			var assemblyName = reader.ReadString();
			var typeName = reader.ReadString();
			try
			{
				return Type.GetType($"{typeName},{assemblyName}", true);
			}
			catch (Exception)
			{
				// When the qualified lookup throws, the type is searched by full name in the
				// assembly holding User, giving null when nothing matches.
				return TryGetType(typeName, null);
			}
		}

		public static Type ReadType(this BinaryReader reader, Type defaultType)
		{
			var assemblyName = reader.ReadString();
			var typeName = reader.ReadString();
			try
			{
				return Type.GetType($"{typeName},{assemblyName}", true);
			}
			catch (Exception)
			{
				return TryGetType(typeName, defaultType);
			}
		}

		private static Type TryGetType(string typeName, Type defaultType)
		{
			var assembly = typeof(User).Assembly;
			foreach (var type in assembly.GetTypes())
			{
				if (type.FullName == typeName)
				{
					return type;
				}
			}

			return defaultType;
		}
	}
}
