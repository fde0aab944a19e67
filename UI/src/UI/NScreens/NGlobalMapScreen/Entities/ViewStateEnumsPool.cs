using System;
using System.Collections.Generic;
using static VSM_Prefab_MapObject;

namespace UI.NScreens.NGlobalMapScreen.Entities
{
	// Token: 0x02000768 RID: 1896
	public static class ViewStateEnumsPool
	{
		// Token: 0x04002526 RID: 9510
		public static readonly Dictionary<Managers, string> ManagersEnumPool;

		// Token: 0x04002527 RID: 9511
		public static readonly Dictionary<VSM_Prefab_MapObject_Shield, string> ShieldEnumPool;

		// Token: 0x04002528 RID: 9512
		public static readonly Dictionary<VSM_Prefab_MapObject_Size, string> SizeEnumPool;

		// Token: 0x04002529 RID: 9513
		public static readonly Dictionary<VSM_Prefab_MapObject_Stargate, string> StargateEnumPool;

		// Token: 0x0400252A RID: 9514
		public static readonly Dictionary<VSM_Prefab_MapObject_Visible, string> VisibleEnumPool;

		// Token: 0x0400252B RID: 9515
		public static readonly Dictionary<VSM_Prefab_MapObject_Type, string> ObjectEnumPool;

		// Token: 0x06002852 RID: 10322 RVA: 0x0004CD04 File Offset: 0x0004AF04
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
			foreach (object obj in Enum.GetValues(typeof(VSM_Prefab_MapObject_Type)))
			{
				// Add throws on a duplicate key; two members sharing one underlying value would
				// make the static constructor fail and the type unusable.
				VSM_Prefab_MapObject_Type vsm_Prefab_MapObject_Type = (VSM_Prefab_MapObject_Type)((int)obj);
				ViewStateEnumsPool.ObjectEnumPool.Add(vsm_Prefab_MapObject_Type, vsm_Prefab_MapObject_Type.ToString());
			}
			foreach (object obj2 in Enum.GetValues(typeof(Managers)))
			{
				Managers managers = (Managers)((int)obj2);
				ViewStateEnumsPool.ManagersEnumPool.Add(managers, managers.ToString());
			}
			foreach (object obj3 in Enum.GetValues(typeof(VSM_Prefab_MapObject_Shield)))
			{
				VSM_Prefab_MapObject_Shield vsm_Prefab_MapObject_Shield = (VSM_Prefab_MapObject_Shield)((int)obj3);
				ViewStateEnumsPool.ShieldEnumPool.Add(vsm_Prefab_MapObject_Shield, vsm_Prefab_MapObject_Shield.ToString());
			}
			foreach (object obj4 in Enum.GetValues(typeof(VSM_Prefab_MapObject_Size)))
			{
				VSM_Prefab_MapObject_Size vsm_Prefab_MapObject_Size = (VSM_Prefab_MapObject_Size)((int)obj4);
				ViewStateEnumsPool.SizeEnumPool.Add(vsm_Prefab_MapObject_Size, vsm_Prefab_MapObject_Size.ToString());
			}
			foreach (object obj5 in Enum.GetValues(typeof(VSM_Prefab_MapObject_Stargate)))
			{
				VSM_Prefab_MapObject_Stargate vsm_Prefab_MapObject_Stargate = (VSM_Prefab_MapObject_Stargate)((int)obj5);
				ViewStateEnumsPool.StargateEnumPool.Add(vsm_Prefab_MapObject_Stargate, vsm_Prefab_MapObject_Stargate.ToString());
			}
			foreach (object obj6 in Enum.GetValues(typeof(VSM_Prefab_MapObject_Visible)))
			{
				VSM_Prefab_MapObject_Visible vsm_Prefab_MapObject_Visible = (VSM_Prefab_MapObject_Visible)((int)obj6);
				ViewStateEnumsPool.VisibleEnumPool.Add(vsm_Prefab_MapObject_Visible, vsm_Prefab_MapObject_Visible.ToString());
			}
		}

		// Token: 0x02000769 RID: 1897
		public struct MapObjectEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Type>
		{
			// Token: 0x06002854 RID: 10324 RVA: 0x0004D1B4 File Offset: 0x0004B3B4
			public bool Equals(VSM_Prefab_MapObject_Type x, VSM_Prefab_MapObject_Type y)
			{
				return x == y;
			}

			// Token: 0x06002855 RID: 10325 RVA: 0x0004D1BC File Offset: 0x0004B3BC
			public int GetHashCode(VSM_Prefab_MapObject_Type obj)
			{
				// Hashing by the integer value is collision-free across distinct enum values.
				return (int)obj;
			}
		}

		// Token: 0x0200076A RID: 1898
		public struct ManagerEnumComparer : IEqualityComparer<Managers>
		{
			// Token: 0x06002857 RID: 10327 RVA: 0x0004D1C4 File Offset: 0x0004B3C4
			public bool Equals(Managers x, Managers y)
			{
				return x == y;
			}

			// Token: 0x06002858 RID: 10328 RVA: 0x0004D1CC File Offset: 0x0004B3CC
			public int GetHashCode(Managers obj)
			{
				return (int)obj;
			}
		}

		// Token: 0x0200076B RID: 1899
		public struct SizeEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Size>
		{
			// Token: 0x0600285A RID: 10330 RVA: 0x0004D1D4 File Offset: 0x0004B3D4
			public bool Equals(VSM_Prefab_MapObject_Size x, VSM_Prefab_MapObject_Size y)
			{
				return x == y;
			}

			// Token: 0x0600285B RID: 10331 RVA: 0x0004D1DC File Offset: 0x0004B3DC
			public int GetHashCode(VSM_Prefab_MapObject_Size obj)
			{
				return (int)obj;
			}
		}

		// Token: 0x0200076C RID: 1900
		public struct ShieldEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Shield>
		{
			// Token: 0x0600285D RID: 10333 RVA: 0x0004D1E4 File Offset: 0x0004B3E4
			public bool Equals(VSM_Prefab_MapObject_Shield x, VSM_Prefab_MapObject_Shield y)
			{
				return x == y;
			}

			// Token: 0x0600285E RID: 10334 RVA: 0x0004D1EC File Offset: 0x0004B3EC
			public int GetHashCode(VSM_Prefab_MapObject_Shield obj)
			{
				return (int)obj;
			}
		}

		// Token: 0x0200076D RID: 1901
		public struct StargateEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Stargate>
		{
			// Token: 0x06002860 RID: 10336 RVA: 0x0004D1F4 File Offset: 0x0004B3F4
			public bool Equals(VSM_Prefab_MapObject_Stargate x, VSM_Prefab_MapObject_Stargate y)
			{
				return x == y;
			}

			// Token: 0x06002861 RID: 10337 RVA: 0x0004D1FC File Offset: 0x0004B3FC
			public int GetHashCode(VSM_Prefab_MapObject_Stargate obj)
			{
				return (int)obj;
			}
		}

		// Token: 0x0200076E RID: 1902
		public struct VisibleEnumComparer : IEqualityComparer<VSM_Prefab_MapObject_Visible>
		{
			// Token: 0x06002863 RID: 10339 RVA: 0x0004D204 File Offset: 0x0004B404
			public bool Equals(VSM_Prefab_MapObject_Visible x, VSM_Prefab_MapObject_Visible y)
			{
				return x == y;
			}

			// Token: 0x06002864 RID: 10340 RVA: 0x0004D20C File Offset: 0x0004B40C
			public int GetHashCode(VSM_Prefab_MapObject_Visible obj)
			{
				return (int)obj;
			}
		}
	}
}
