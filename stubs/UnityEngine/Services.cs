// Stand-in for UnityEngine.Analytics (records events) and UnityEngine.Advertisements (an ad that is always ready and always finishes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// One readable line per event, in order.
		public static List<string> events = new List<string>();

		/// <summary>
		/// This stub records the event locally and returns nothing, unlike Unity Analytics, where
		/// CustomEvent sends the event to the service and returns an AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder sb = new StringBuilder(customEventName);
			if (eventData != null)
			{
				bool first = true;
				foreach (KeyValuePair<string, object> pair in eventData)
				{
					sb.Append(first ? " " : ", ").Append(pair.Key).Append('=').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
					first = false;
				}
			}
			Record(sb.ToString());
		}

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Record("Transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
		}

		static void Record(string line)
		{
			events.Add(line);
			Debug.Log("Analytics: " + line);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// How many ads were shown.
		public static int shown;

		public static bool IsReady()
		{
			return true;
		}

		public static void Show()
		{
			shown++;
			Debug.Log("Advertisement shown");
		}

		// The callback hears Finished at once.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			shown++;
			Debug.Log("Advertisement shown: " + placementId);
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(ShowResult.Finished);
			}
		}
	}
}
