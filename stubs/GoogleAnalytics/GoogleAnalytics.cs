// Stand-in for the Google Analytics v4 plug-in: the hit builders with their fluent setters, and
// the tracker object (GoogleAnalyticsV4) whose Log... methods send hits. There is no analytics
// service here: a hit is written to the log (Debug.Log).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    private readonly Dictionary<int, string> CustomDimensions = new Dictionary<int, string>();

    public T SetCustomDimension(int DimensionNumber, string Value)
    {
        CustomDimensions[DimensionNumber] = Value;
        return (T)this;
    }

    protected string DimensionsText() => string.Concat(CustomDimensions.OrderBy(D => D.Key).Select(D => $", cd{D.Key}=\"{D.Value}\""));
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    private string EventCategory = "", EventAction = "";

    public EventHitBuilder SetEventCategory(string EventCategory) { this.EventCategory = EventCategory; return this; }
    public EventHitBuilder SetEventAction(string EventAction) { this.EventAction = EventAction; return this; }

    public override string ToString() => $"event category=\"{EventCategory}\", action=\"{EventAction}\"{DimensionsText()}";
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    private string ScreenName = "";

    public AppViewHitBuilder SetScreenName(string ScreenName) { this.ScreenName = ScreenName; return this; }

    public override string ToString() => $"screen view \"{ScreenName}\"{DimensionsText()}";
}

/// <summary>The tracker; the last one awake is the shared instance, as in the plug-in.</summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    private void Awake() => instance = this;

    public void LogScreen(string Title) => LogScreen(new AppViewHitBuilder().SetScreenName(Title));

    public void LogScreen(AppViewHitBuilder Builder) => Send(Builder.ToString());

    public void LogEvent(EventHitBuilder Builder) => Send(Builder.ToString());

    private static void Send(string Hit) => Debug.Log($"[GoogleAnalytics] {Hit}");
}
