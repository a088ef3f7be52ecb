using System;

internal sealed class TimedIdentifier : TimedKey
{
    internal TimedIdentifier(DateTime time, Guid first, Guid second) : base(time, first, second)
    {
    }

    internal TimedIdentifier(DateTime time) : base(time)
    {
    }
}
