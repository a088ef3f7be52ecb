using System;
using System.Collections.Generic;

/// <summary>
/// A series of archived values of one data point, as the station answers an archive request.
/// </summary>
internal sealed class MessageInfo : TimedKey
{
    private readonly List<KeyValuePair<DateTime, ValueBase2>> samples = new List<KeyValuePair<DateTime, ValueBase2>>();

    internal MessageInfo(DateTime time, Guid firstId, Guid secondId)
        : base(time, firstId, secondId)
    {
    }

    internal void AddSample(DateTime time, ValueBase2 value)
    {
        samples.Add(new KeyValuePair<DateTime, ValueBase2>(time, value));
    }

    internal IList<KeyValuePair<DateTime, ValueBase2>> GetSamples()
    {
        return samples;
    }
}
