/*
 * Static helpers: server UTC time, whole seconds since the Unix epoch, and an int read from an
 * object dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

public static class TFUtils
{
	public static DateTime ServerTimeUtc {
		get { return ChatNetwork.ServerTimeUtc; }
	}

	public static long UnixTimestamp(this DateTime time) {
		return (long)(time - DateTime.UnixEpoch).TotalSeconds;
	}

	public static int LoadInt(Dictionary<string, object> dict, string key, int defaultValue) {
		object value;
		if (!dict.TryGetValue(key, out value) || value == null)
			return defaultValue;
		// A JsonElement must be read with GetInt32, and other values go through Convert.
		return value is JsonElement element ? element.GetInt32() : Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}
}
