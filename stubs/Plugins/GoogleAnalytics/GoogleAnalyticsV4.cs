// Stand-in for the Google Analytics v4 Unity plug-in (GoogleAnalyticsV4, EventHitBuilder, global
// namespace): nothing is sent, each hit is written to the log as "GA: ...".
using UnityEngine;

/// <summary>The analytics component; it only logs the hits it is given.</summary>
public partial class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Logs a screen view: "GA: LogScreen &lt;title&gt;".</summary>
	public void LogScreen(string title)
	{
		Debug.Log("GA: LogScreen " + title);
	}

	/// <summary>Logs an event hit with its category, action, label and value.</summary>
	public void LogEvent(EventHitBuilder builder)
	{
		if (builder == null)
		{
			Debug.Log("GA: LogEvent (null)");
			return;
		}
		Debug.Log("GA: LogEvent category=" + builder.GetEventCategory()
			+ " action=" + builder.GetEventAction()
			+ " label=" + builder.GetEventLabel()
			+ " value=" + builder.GetEventValue());
	}
}

/// <summary>Fluent description of an analytics event; keeps what it is given.</summary>
public partial class EventHitBuilder
{
	private string mEventCategory = string.Empty;
	private string mEventAction = string.Empty;
	private string mEventLabel = string.Empty;
	private long mEventValue;

	/// <summary>Sets the event category.</summary>
	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		mEventCategory = eventCategory;
		return this;
	}

	/// <summary>Sets the event action.</summary>
	public EventHitBuilder SetEventAction(string eventAction)
	{
		mEventAction = eventAction;
		return this;
	}

	/// <summary>Sets the event label.</summary>
	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		mEventLabel = eventLabel;
		return this;
	}

	/// <summary>Sets the event value.</summary>
	public EventHitBuilder SetEventValue(long eventValue)
	{
		mEventValue = eventValue;
		return this;
	}

	/// <summary>The event category.</summary>
	public string GetEventCategory()
	{
		return mEventCategory;
	}

	/// <summary>The event action.</summary>
	public string GetEventAction()
	{
		return mEventAction;
	}

	/// <summary>The event label.</summary>
	public string GetEventLabel()
	{
		return mEventLabel;
	}

	/// <summary>The event value.</summary>
	public long GetEventValue()
	{
		return mEventValue;
	}
}
