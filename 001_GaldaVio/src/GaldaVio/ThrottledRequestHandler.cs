using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal sealed class ThrottledRequestHandler : DynamicRequestHandlerBase
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ThrottledRequestHandler));

    public ThrottledRequestHandler()
    {
    }

    public override void Subscribe(ClientSession e)
    {
        e.SetLastSaveTicks(DateTime.UtcNow.Ticks);
    }

    public override ServerResponse InvokeCommand(RequestTracker e, ClientSession t, string operationKey, string viewKey)
    {
        return ExecuteSafely(t, current =>
        {
            IList<ClientDomOperation> response = null;
            long remainingWaitSeconds;
            if (IsThrottleElapsed(t, out remainingWaitSeconds))
            {
                int status = StoreRequestResult(e, current, operationKey, viewKey);
                switch (status)
                {
                    case 0:
                        LoadSettings(current, operationKey);
                        response = BuildExpiryOps(current, operationKey);
                        break;
                    case 1:
                        if (current.GetConnection().GetRetries() == 1)
                        {
                            Subscribe(current);
                            response = BuildTimedOps(current, operationKey);
                        }
                        else
                        {
                            response = BuildPrimaryOps(current, operationKey);
                        }
                        break;
                    case 2:
                        response = BuildSecondaryOps(current, operationKey);
                        break;
                }
            }
            else
            {
                response = BuildValueOps(current, remainingWaitSeconds);
            }
            return response;
        });
    }

    private bool IsThrottleElapsed(ClientSession t, out long e)
    {
        long i = DateTime.UtcNow.Ticks - t.GetLastSaveTicks();
        long ticksPerSecond = TimeSpan.TicksPerSecond;
        if (i >= t.GetConnection().GetVersion() * ticksPerSecond)
        {
            e = 0;
            return true;
        }

        e = (t.GetConnection().GetVersion() * ticksPerSecond - i) / ticksPerSecond;
        return false;
    }

    public override ServerResponse HandleDelete(ClientSession e, IDictionary<string, object> data) => ProcessPendingReset(e, data);
}
