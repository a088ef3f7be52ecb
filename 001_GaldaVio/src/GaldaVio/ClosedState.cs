/// <summary>
/// The state of a sub-session that is not logged in: a login is checked at once (no throttle); every other
/// request gets an empty answer. Each refused login uses one of the session's attempts: once the last one
/// is refused, the login is throttled (error state).
/// </summary>
internal sealed class ClosedState : DynamicRequestHandlerBase
{
    public override GaldaVio.Dom.Dynamic.ServerResponse Login(RequestTracker tracker, ClientSession session, string user, string password)
    {
        GaldaVio.Dom.Dynamic.ServerResponse response = HandleLogin(tracker, session, user, password);
        if (session.GetState() == this && session.GetConnection().GetRetries() > 1)
        {
            session.GetConnection().SetRetries(session.GetConnection().GetRetries() - 1);
        }
        return response;
    }
}
