// Stand-in for Google Analytics V4 for Unity (GoogleAnalyticsV4, Field, the *HitBuilder classes): sends nothing;
// the hits it is given are kept, in order, in Hits, and tracker fields in TrackerFields.
using System.Collections.Generic;
using UnityEngine;

public sealed class Field
{
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public readonly List<object> Hits = new List<object>();
    public readonly Dictionary<Field, object> TrackerFields = new Dictionary<Field, object>();

    public void StartSession()
    {
    }

    public void StopSession()
    {
    }

    public void DispatchHits()
    {
    }

    public void Dispose()
    {
    }

    public void SetOnTracker(Field fieldName, object value)
    {
        TrackerFields[fieldName] = value;
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Hits.Add(builder);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Hits.Add(builder);
    }

    public void LogTransaction(TransactionHitBuilder builder)
    {
        Hits.Add(builder);
    }

    public void LogItem(ItemHitBuilder builder)
    {
        Hits.Add(builder);
    }

    public void LogException(ExceptionHitBuilder builder)
    {
        Hits.Add(builder);
    }

    public void LogSocial(SocialHitBuilder builder)
    {
        Hits.Add(builder);
    }

    public void LogTiming(TimingHitBuilder builder)
    {
        Hits.Add(builder);
    }
}
