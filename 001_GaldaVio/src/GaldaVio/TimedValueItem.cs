using System;

/// <summary>
/// A data-point value with its time and its key (domain id, item id); the value may be null while it is not known.
/// </summary>
internal sealed class TimedValueItem : TimedKey
{
    private readonly ValueBase value;

    internal TimedValueItem(DateTime time, Guid firstId, Guid secondId, ValueBase value)
        : base(time, firstId, secondId)
    {
        this.value = value;
    }

    internal ValueBase GetValue()
    {
        return value;
    }
}
