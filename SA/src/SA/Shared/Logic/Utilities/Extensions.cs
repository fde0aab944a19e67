using System.Collections.Concurrent;
using System.ComponentModel;
using SA.Common.SharedProviders;
using System;
using DStorable = SA.Shared.Logic.Storable;
using DUserLogic = SA.Shared.Logic.Storable.UserLogic;
using DCommon = SA.Shared.Logic.Common;
using PdEnums = SA.Shared.Logic.Statistics.Events.PdEnums;
using DLogs = SA.Common.SharedProviders.SharedLogs;

namespace SA.Shared.Logic.Utilities
{
	/// <summary>
	/// Restricted to enum declarations; the display name comes from DisplayNameAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum)]
	public class DisplayEnumNameAttribute : DisplayNameAttribute
	{
		public DisplayEnumNameAttribute()
		{
		}

		public DisplayEnumNameAttribute(string displayName) : base(displayName)
		{
			
		}
	}
	/// <summary>
	/// Set of extension methods for Action
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Invokes the action only if it is non-null.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		public static void NullCheckInvoke(this Action action)
		{
			if (action != null) action();
		}

		/// <summary>
		/// Invokes the action only if it is non-null, passing the specified argument.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		/// <param name="arg0">The first argument to pass to the action.</param>
		public static void NullCheckInvoke<T>(this Action<T> action, T arg0)
		{
			if (action != null) action(arg0);
		}

		/// <summary>
		/// Invokes the action only if it is non-null, passing the specified arguments.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		/// <param name="arg0">The first argument to pass to the action.</param>
		/// <param name="arg1">The second argument to pass to the action.</param>
		public static void NullCheckInvoke<T, T1>(this Action<T, T1> action, T arg0, T1 arg1)
		{
			if (action != null) action(arg0, arg1);
		}

		/// <summary>
		/// Invokes the action only if it is non-null, passing the specified arguments.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		/// <param name="arg0">The first argument to pass to the action.</param>
		/// <param name="arg1">The second argument to pass to the action.</param>
		/// <param name="arg2">The third argument to pass to the action.</param>
		public static void NullCheckInvoke<T, T1, T2>(this Action<T, T1, T2> action, T arg0, T1 arg1, T2 arg2)
		{
			if (action != null) action(arg0, arg1, arg2);
		}

		/// <summary>
		/// Invokes the action only if it is non-null, passing the specified arguments.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		/// <param name="arg0">The first argument to pass to the action.</param>
		/// <param name="arg1">The second argument to pass to the action.</param>
		/// <param name="arg2">The third argument to pass to the action.</param>
		/// <param name="arg3">The fourth argument to pass to the action.</param>
		public static void NullCheckInvoke<T, T1, T2, T3>(this Action<T, T1, T2, T3> action, T arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			if (action != null) action(arg0, arg1, arg2, arg3);
		}

		/// <summary>
		/// Same as NullCheckInvoke, but any exception thrown by the action is logged and swallowed,
		/// so the caller never sees it.
		/// </summary>
		public static void SafeInvoke(this Action action)
		{
			try
			{
				if (action != null) action();
			}
			catch (Exception ex)
			{
				DLogs.Instance.LogError(ex.ToString());
			}
		}

		/// <summary>
		/// Logs and swallows any exception from the action; a null action does nothing.
		/// </summary>
		public static void SafeInvoke<T>(this Action<T> action, T arg0)
		{
			try
			{
				if (action != null) action(arg0);
			}
			catch (Exception ex)
			{
				DLogs.Instance.LogError(ex.ToString());
			}
		}

		/// <summary>
		/// Logs and swallows any exception from the action; a null action does nothing.
		/// </summary>
		public static void SafeInvoke<T, T1>(this Action<T, T1> action, T arg0, T1 arg1)
		{
			try
			{
				if (action != null) action(arg0, arg1);
			}
			catch (Exception ex)
			{
				DLogs.Instance.LogError(ex.ToString());
			}
		}

		/// <summary>
		/// Logs and swallows any exception from the action; a null action does nothing.
		/// </summary>
		public static void SafeInvoke<T, T1, T2>(this Action<T, T1, T2> action, T arg0, T1 arg1, T2 arg2)
		{
			try
			{
				if (action != null) action(arg0, arg1, arg2);
			}
			catch (Exception ex)
			{
				DLogs.Instance.LogError(ex.ToString());
			}
		}

		/// <summary>
		/// Logs and swallows any exception from the action; a null action does nothing.
		/// </summary>
		public static void SafeInvoke<T, T1, T2, T3>(this Action<T, T1, T2, T3> action, T arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			try
			{
				if (action != null) action(arg0, arg1, arg2, arg3);
			}
			catch (Exception ex)
			{
				DLogs.Instance.LogError(ex.ToString());
			}
		}

		/// <summary>
		/// The DateTime's Kind is ignored: local and UTC values are both measured from 1970-01-01
		/// as given. Fractions are truncated toward zero, so 1970-01-01 00:00:01.9 gives 1 and
		/// dates before 1970 give negative values.
		/// </summary>
		public static long ToUnixSeconds(this DateTime date)
		{
			return (long)(date - new DateTime(1970, 1, 1)).TotalSeconds;
		}

		/// <summary>
		/// Maps each client environment to the statistics enum value of the same name.
		/// </summary>
		public static PdEnums.Env ToEnv(this DUserLogic.ClientEnv clientEnv)
		{
			switch (clientEnv)
			{
				case DUserLogic.ClientEnv.None:
					return PdEnums.Env.None;
				case DUserLogic.ClientEnv.Android:
					return PdEnums.Env.Android;
				case DUserLogic.ClientEnv.IOS:
					return PdEnums.Env.IOS;
				case DUserLogic.ClientEnv.Editor:
					return PdEnums.Env.Editor;
				case DUserLogic.ClientEnv.Bot:
					return PdEnums.Env.Bot;
				default:
					// Any value outside the five listed cases throws, so a new ClientEnv member
					// needs a matching case here.
					throw new ArgumentOutOfRangeException("clientEnv", clientEnv, null);
			}
		}
	}
}
