using System;

/// <summary>
/// Helper class for some static functions.
/// </summary>
public static class Tools
{
	/// <summary>
	/// Return time in seconds from midnight 01 January 1970 in UTC without using any Unix API.
	/// </summary>
	public static int ClientTimeInSeconds
	{
		get
		{
			// Kind is Unspecified, but subtraction ignores Kind, so the result is seconds since
			// the Unix epoch in UTC.
			var baseTime = new DateTime(1970, 1, 1);
			var nowTime = DateTime.UtcNow;
			var secondsFromBaseTime = (nowTime - baseTime).TotalSeconds;
			// The cast to int overflows once the count passes int.MaxValue.
			return (int)secondsFromBaseTime;
		}
	}
}
