/*
 * Carries one TimedKey to event handlers. The typed getters use as casts and return null when the
 * entry is the other kind.
 */
using System;

internal sealed class EntryEventArgs : EventArgs
{
    internal readonly TimedKey entry;

    internal EntryEventArgs(TimedKey entry)
    {
        this.entry = entry;
    }

    internal TimedKey GetEntry()
    {
        return entry;
    }

    internal TimedValueItem GetItemEntry()
    {
        return entry as TimedValueItem;
    }

    internal MessageInfo GetSeriesEntry()
    {
        return entry as MessageInfo;
    }
}
