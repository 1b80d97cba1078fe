// Stand-in for the Google Analytics plugin, not the plugin: keeps and logs each hit and sends none.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    internal readonly List<string> hits = new List<string>();

    public void LogScreen(string title)
    {
        Hit("screen \"" + title + "\"");
    }

    public void LogTiming(TimingHitBuilder builder)
    {
        Hit("timing \"" + builder.timingName + "\" " + builder.timingInterval);
    }

    void Hit(string hit)
    {
        hits.Add(hit);
        Debug.Log("Analytics: " + hit);
    }
}

public class TimingHitBuilder
{
    internal string timingName;
    internal long timingInterval;

    public TimingHitBuilder SetTimingName(string name)
    {
        timingName = name;
        return this;
    }

    public TimingHitBuilder SetTimingInterval(long interval)
    {
        timingInterval = interval;
        return this;
    }
}
