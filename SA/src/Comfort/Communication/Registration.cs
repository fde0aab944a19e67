/*
 * Each method only constructs an instance of a closed generic type and discards it; nothing is
 * stored or returned, so any effect comes from the constructors.
 */
using System.Collections.Generic;
using Comfort.Communication.Proxies;
namespace Comfort.Communication
{
	public static class Registration
	{
		public static void Add<T0>()
		{
			new Proxy4ActionT<T0>();
		}

		public static void Add<T0, T1>()
		{
			new Proxy4ActionTT<T0, T1>();
		}

		public static void Add<T0, T1, T2>()
		{
			new Proxy4ActionTTT<T0, T1, T2>();
		}

		public static void Add<T0, T1, T2, T3>()
		{
			new Proxy4ActionTTTT<T0, T1, T2, T3>();
		}
		
		public static void AddList<T>()
		{
			var _ = new List<T>();
		}

		public static void AddCollection<T>()
		{
			var _ = new AdvancedBinary.Core.SimpleCollection<T>();
		}
	}
}
