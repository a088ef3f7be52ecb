/*
 * Pairs a timestamp, kept as a date in a DataField, with an optional GuidPairKey built from two
 * ids; the time-only constructor leaves the key null.
 */
using System;

internal class TimedKey
{
    internal readonly GuidPairKey key;
    internal readonly DataField timestamp = new DataField(ResourceStringTable.GetString(-386576868), new BlobValue());

    internal TimedKey(DateTime time, Guid firstId, Guid secondId)
    {
        // The field initializer has already created timestamp before this body runs.
        timestamp.SetDateValue(time);
        key = new GuidPairKey(firstId, secondId);
    }

    internal TimedKey(DateTime time)
    {
        timestamp.SetDateValue(time);
        key = null;
    }

    internal DateTime GetTimestamp()
    {
        return timestamp.GetDateValue();
    }

    internal GuidPairKey GetKey()
    {
        return key;
    }
}
