// Stand-in for Unity Analytics: each custom event prints one line `analytics: NAME key=value ...` to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName)
		{
			CustomEvent(customEventName, null);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var line = new StringBuilder("analytics: ").Append(customEventName);
			if (eventData != null)
			{
				foreach (var kv in eventData)
					line.Append(' ').Append(kv.Key).Append('=').Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			Console.Out.WriteLine(line.ToString());
		}
	}
}
