/*
 * Login handler that makes each client session wait between attempts. Enter stamps the session
 * with the current UTC ticks. Login runs through ExecuteSafely: it first checks whether the
 * connection's throttle period has passed since that stamp and answers with wait operations if
 * not. Otherwise it checks the credentials and builds the operations for success, failure,
 * throttling or too many sessions. Logout is passed to ProcessPendingReset.
 */
using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal sealed class ThrottledRequestHandler : DynamicRequestHandlerBase
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ThrottledRequestHandler));

    public ThrottledRequestHandler()
    {
    }

    public override void Enter(ClientSession session)
    {
        session.SetThrottleStartTicks(DateTime.UtcNow.Ticks);
    }

    public override ServerResponse Login(RequestTracker tracker, ClientSession session, string user, string password)
    {
        return ExecuteSafely(session, current =>
        {
            IList<ClientDomOperation> response = null;
            long remainingWaitSeconds;
            if (IsThrottleElapsed(session, out remainingWaitSeconds))
            {
                // Result 0 loads settings and builds logged-in operations. Result 1 restarts the
                // throttle with Enter and builds throttled operations when the connection's retry
                // count equals 1, and otherwise builds login-failed operations. Result 2 builds
                // max-sessions operations, and any other result leaves response null.
                switch (CheckLogin(tracker, current, user, password))
                {
                    case 0:
                        LoadSettings(current, user);
                        response = BuildLoggedInOps(current, user);
                        break;
                    case 1:
                        if (current.GetConnection().GetRetries() == 1)
                        {
                            Enter(current);
                            response = BuildThrottledOps(current, user);
                        }
                        else
                        {
                            response = BuildLoginFailedOps(current, user);
                        }
                        break;
                    case 2:
                        response = BuildMaxSessionsOps(current, user);
                        break;
                }
            }
            else
            {
                response = BuildWaitOps(current, remainingWaitSeconds);
            }
            return response;
        });
    }

    /// <summary>
    /// Example: with 30 throttle seconds and 12.5 seconds elapsed, remaining is (300000000 −
    /// 125000000) / 10000000 = 17, because integer division drops the half second. With 0 throttle
    /// seconds, any non-negative elapsed time passes.
    /// </summary>
    private bool IsThrottleElapsed(ClientSession session, out long remainingSeconds)
    {
        long elapsedTicks = DateTime.UtcNow.Ticks - session.GetThrottleStartTicks();
        long ticksPerSecond = TimeSpan.TicksPerSecond;
        if (elapsedTicks >= session.GetConnection().GetThrottleSeconds() * ticksPerSecond)
        {
            remainingSeconds = 0;
            return true;
        }

        remainingSeconds = (session.GetConnection().GetThrottleSeconds() * ticksPerSecond - elapsedTicks) / ticksPerSecond;
        return false;
    }

    public override ServerResponse Logout(ClientSession session, IDictionary<string, object> parameters) => ProcessPendingReset(session, parameters);
}
