using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal sealed class ThrottledRequestHandler : DynamicRequestHandlerBase
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ThrottledRequestHandler));

    public ThrottledRequestHandler()
    {
    }

    public override void Subscribe(ClientSession session)
    {
        session.SetLastSaveTicks(DateTime.UtcNow.Ticks);
    }

    public override ServerResponse InvokeCommand(RequestTracker tracker, ClientSession session, string user, string password)
    {
        return ExecuteSafely(session, current =>
        {
            IList<ClientDomOperation> response = null;
            long remainingWaitSeconds;
            if (IsThrottleElapsed(session, out remainingWaitSeconds))
            {
                switch (StoreRequestResult(tracker, current, user, password))
                {
                    case 0:
                        LoadSettings(current, user);
                        response = BuildExpiryOps(current, user);
                        break;
                    case 1:
                        if (current.GetConnection().GetRetries() == 1)
                        {
                            Subscribe(current);
                            response = BuildTimedOps(current, user);
                        }
                        else
                        {
                            response = BuildPrimaryOps(current, user);
                        }
                        break;
                    case 2:
                        response = BuildSecondaryOps(current, user);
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

    private bool IsThrottleElapsed(ClientSession session, out long remainingSeconds)
    {
        long elapsedTicks = DateTime.UtcNow.Ticks - session.GetLastSaveTicks();
        long ticksPerSecond = TimeSpan.TicksPerSecond;
        if (elapsedTicks >= session.GetConnection().GetVersion() * ticksPerSecond)
        {
            remainingSeconds = 0;
            return true;
        }

        remainingSeconds = (session.GetConnection().GetVersion() * ticksPerSecond - elapsedTicks) / ticksPerSecond;
        return false;
    }

    public override ServerResponse HandleDelete(ClientSession session, IDictionary<string, object> parameters) => ProcessPendingReset(session, parameters);
}
