/*
 * A sequentially laid out value type holding the minimum, maximum and average frame rates measured
 * at the base and on the map, settable only through its constructor.
 */
using System.Runtime.InteropServices;

namespace Core.Hardware
{
    [StructLayout(LayoutKind.Sequential)]
	public struct FpsForStatistics
	{

		/// <summary>
		/// The struct's auto-properties must all be assigned by the this() call before their
		/// setters can be used inside a struct constructor.
		/// </summary>
		public FpsForStatistics(uint minFpsAtBase, uint maxFpsAtBase, uint averFpsAtBase, uint minFpsAtMap, uint maxFpsAtMap, uint averFpsAtMap)
			: this()
		{
			MinFpsAtBase = minFpsAtBase;
			MinFpsAtMap = minFpsAtMap;
			MaxFpsAtBase = maxFpsAtBase;
			MaxFpsAtMap = maxFpsAtMap;
			AverFpsAtBase = averFpsAtBase;
			AverFpsAtMap = averFpsAtMap;
		}

		public uint MinFpsAtBase { get; private set; }
		public uint MaxFpsAtBase { get; private set; }
		public uint AverFpsAtBase { get; private set; }
		public uint MinFpsAtMap { get; private set; }
		public uint MaxFpsAtMap { get; private set; }
		public uint AverFpsAtMap { get; private set; }
	}
}
