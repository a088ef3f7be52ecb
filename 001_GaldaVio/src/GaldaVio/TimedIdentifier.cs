using GaldaVio.Dom.Dynamic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;

internal sealed class TimedIdentifier : TimedKey
{
    internal TimedIdentifier(DateTime time, Guid first, Guid second) : base(time, first, second)
    {
    }

    internal TimedIdentifier(DateTime time) : base(time)
    {
    }
}
