// Stand-in for the Google Analytics V3 plug-in, an analytics service that is not rebuilt: each hit
// the game sends is printed instead of sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Engine.Output.WriteLine("Analytics timing: " + timingCategory + " | " + timingInterval + "s | " + timingName + " | " + timingLabel);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Engine.Output.WriteLine("Analytics event: " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
	{
		Engine.Output.WriteLine("Analytics transaction: " + transID + " | " + affiliation + " | " + revenue + " | " + tax + " | " + shipping + " | " + currencyCode);
	}
}
