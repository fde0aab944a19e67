/*
 * Assigns numeric ids to a fixed list of types and derives a protocol CRC and checksum from that
 * list, with id 0 standing for an unregistered type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Comfort.Communication
{
	internal sealed class TypesRegistry : ITypesRegistry
	{
		private readonly Type[] _categories;

		private readonly Dictionary<Type, long> _type2Id;
		private readonly Dictionary<long, Type> _id2Type;

		private readonly int _crc;
		private readonly int _checkSum;

		internal TypesRegistry(Type[] categories, IEnumerable<Type> types)
		{
			_categories = categories;
			var identifier = (long)1;
			// Ids start at 1 in enumeration order, and a duplicate type makes ToDictionary throw.
			_type2Id = types.ToDictionary(type => type, type => identifier++);
			_id2Type = _type2Id.ToDictionary(pair => pair.Value, pair => pair.Key);
			_checkSum = 0;
			_crc = _id2Type.CalculateCrc(ref _checkSum);
		}

		public Type[] Categories => _categories;

		public int ProtocolCrc => _crc;
		public int ProtocolCheckSum => _checkSum;

		public Type GetType(long id)
		{
			_id2Type.TryGetValue(id, out var result);
			return result;
		}

		public long Identifier<T>(T t)
		{
			var result = Identifier(typeof(T));
			if (result != 0 || ReferenceEquals(t, null))
			{
				return result;
			}

			// When T is unregistered, a delegate value falls back to the Action type of its
			// method's parameters: a handler taking an int gets the id of Action<int>.
			if (!(t is Delegate del))
			{
				return result;
			}

			var type = del.Method.ToActionType();
			if (type == null)
			{
				return 0;
			}

			return Identifier(type);
		}

		public long Identifier(Type type)
		{
			_type2Id.TryGetValue(type, out var result);
			return result;
		}
	}
}
