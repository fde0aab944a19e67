/*
 * Builds lookup tables, once when the type is first used, from each map-object view-state enum
 * value to its member name; UIGalaxyObject reads these names when it asks its ViewStateController
 * to switch a manager into a state. The static constructor creates six dictionaries, each with a
 * fieldless struct comparer nested below, then walks Enum.GetValues for every enum and adds one
 * entry per value, so each table holds exactly the declared members.
 */
using System;
using System.Collections.Generic;
using static VSM_Prefab_MapObject;

namespace UI.NScreens.NGlobalMapScreen.Entities
{
	public static class ViewStateEnumsPool
	{
		/// <summary>
		/// UIGalaxyObject indexes this table and the others directly, so a value outside the
		/// declared members, such as a cast integer, throws KeyNotFoundException instead of
		/// yielding a name.
		/// </summary>
		public static readonly Dictionary<Managers, string> ManagersEnumPool;

		public static readonly Dictionary<VSM_Prefab_MapObject_Shield, string> ShieldEnumPool;

		public static readonly Dictionary<VSM_Prefab_MapObject_Size, string> SizeEnumPool;

		public static readonly Dictionary<VSM_Prefab_MapObject_Stargate, string> StargateEnumPool;

		public static readonly Dictionary<VSM_Prefab_MapObject_Visible, string> VisibleEnumPool;

		public static readonly Dictionary<VSM_Prefab_MapObject_Type, string> ObjectEnumPool;

		static ViewStateEnumsPool()
		{
			// Each dictionary uses a struct comparer that compares enum values directly and hashes
			// them by their integer value, so enum keys are never boxed on lookup.
			ViewStateEnumsPool.ManagersEnumPool = new Dictionary<Managers, string>(default(ViewStateEnumsPool.ManagerEnumComparer));
			ViewStateEnumsPool.ShieldEnumPool = new Dictionary<VSM_Prefab_MapObject_Shield, string>(default(ViewStateEnumsPool.ShieldEnumComparer));
			ViewStateEnumsPool.SizeEnumPool = new Dictionary<VSM_Prefab_MapObject_Size, string>(default(ViewStateEnumsPool.SizeEnumComparer));
			ViewStateEnumsPool.StargateEnumPool = new Dictionary<VSM_Prefab_MapObject_Stargate, string>(default(ViewStateEnumsPool.StargateEnumComparer));
			ViewStateEnumsPool.VisibleEnumPool = new Dictionary<VSM_Prefab_MapObject_Visible, string>(default(ViewStateEnumsPool.VisibleEnumComparer));
			ViewStateEnumsPool.ObjectEnumPool = new Dictionary<VSM_Prefab_MapObject_Type, string>(default(ViewStateEnumsPool.MapObjectEnumComparer));
			// Each enum value is stored with its ToString() name, which is the state name passed
			// to SwitchIntoState, so state names must match the enum member names.
			foreach (object value in Enum.GetValues(typeof(VSM_Prefab_MapObject_Type)))
			{
				// Add throws on a duplicate key; two members sharing one underlying value would
				// make the static constructor fail and the type unusable.
				VSM_Prefab_MapObject_Type type = (VSM_Prefab_MapObject_Type)((int)value);
				ViewStateEnumsPool.ObjectEnumPool.Add(type, type.ToString());
			}
			// Filling order does not matter, because the tables are independent and the static
			// constructor finishes before any of them can be read.
			foreach (object value in Enum.GetValues(typeof(Managers)))
			{
				// The (int) cast unboxes the value, so it holds only while each enum's underlying
				// type is int; any other underlying type would throw InvalidCastException here and
				// leave the whole class unusable.
				Managers manager = (Managers)((int)value);
				ViewStateEnumsPool.ManagersEnumPool.Add(manager, manager.ToString());
			}
			foreach (object value in Enum.GetValues(typeof(VSM_Prefab_MapObject_Shield)))
			{
				VSM_Prefab_MapObject_Shield shield = (VSM_Prefab_MapObject_Shield)((int)value);
				ViewStateEnumsPool.ShieldEnumPool.Add(shield, shield.ToString());
			}
			foreach (object value in Enum.GetValues(typeof(VSM_Prefab_MapObject_Size)))
			{
				VSM_Prefab_MapObject_Size size = (VSM_Prefab_MapObject_Size)((int)value);
				ViewStateEnumsPool.SizeEnumPool.Add(size, size.ToString());
			}
			foreach (object value in Enum.GetValues(typeof(VSM_Prefab_MapObject_Stargate)))
			{
				VSM_Prefab_MapObject_Stargate stargate = (VSM_Prefab_MapObject_Stargate)((int)value);
				ViewStateEnumsPool.StargateEnumPool.Add(stargate, stargate.ToString());
			}
			foreach (object value in Enum.GetValues(typeof(VSM_Prefab_MapObject_Visible)))
			{
				VSM_Prefab_MapObject_Visible visibility = (VSM_Prefab_MapObject_Visible)((int)value);
				ViewStateEnumsPool.VisibleEnumPool.Add(visibility, visibility.ToString());
			}
		}

		/// <summary>
		/// Has no fields, so default(MapObjectEnumComparer) is a complete instance; the dictionary
		/// keeps it as an IEqualityComparer, which boxes it once at construction rather than on
		/// each lookup.
		/// </summary>
		public struct MapObjectEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Type>
		{
			public bool Equals(VSM_Prefab_MapObject_Type x, VSM_Prefab_MapObject_Type y)
			{
				// Compares underlying values, so two members that share a value count as the same
				// key.
				return x == y;
			}

			/// <summary>
			/// A member whose underlying value is 5 hashes to 5.
			/// </summary>
			public int GetHashCode(VSM_Prefab_MapObject_Type obj)
			{
				// Hashing by the integer value is collision-free across distinct enum values.
				return (int)obj;
			}
		}

		public struct ManagerEnumComparer : IEqualityComparer<Managers>
		{
			public bool Equals(Managers x, Managers y)
			{
				return x == y;
			}

			public int GetHashCode(Managers obj)
			{
				return (int)obj;
			}
		}

		public struct SizeEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Size>
		{
			public bool Equals(VSM_Prefab_MapObject_Size x, VSM_Prefab_MapObject_Size y)
			{
				return x == y;
			}

			public int GetHashCode(VSM_Prefab_MapObject_Size obj)
			{
				return (int)obj;
			}
		}

		public struct ShieldEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Shield>
		{
			public bool Equals(VSM_Prefab_MapObject_Shield x, VSM_Prefab_MapObject_Shield y)
			{
				return x == y;
			}

			public int GetHashCode(VSM_Prefab_MapObject_Shield obj)
			{
				return (int)obj;
			}
		}

		public struct StargateEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Stargate>
		{
			public bool Equals(VSM_Prefab_MapObject_Stargate x, VSM_Prefab_MapObject_Stargate y)
			{
				return x == y;
			}

			public int GetHashCode(VSM_Prefab_MapObject_Stargate obj)
			{
				return (int)obj;
			}
		}

		/// <summary>
		/// Backs VisibleEnumPool, which is read on every visibility switch that gets past
		/// UIGalaxyObject's cached-state check.
		/// </summary>
		public struct VisibleEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Visible>
		{
			public bool Equals(VSM_Prefab_MapObject_Visible x, VSM_Prefab_MapObject_Visible y)
			{
				return x == y;
			}

			public int GetHashCode(VSM_Prefab_MapObject_Visible obj)
			{
				return (int)obj;
			}
		}
	}
}
