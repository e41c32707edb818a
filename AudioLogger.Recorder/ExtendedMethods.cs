/*
 * Formats a TimeSpan with DateTime patterns by adding it to today's midnight.
 */
using System;

namespace AudioLogger.Recorder {
	public static class ExtendedMethods {
		public static string ToString(this TimeSpan t, string formatString) {
			return DateTime.Today.Add(t).ToString(formatString);
		}
	}
}
