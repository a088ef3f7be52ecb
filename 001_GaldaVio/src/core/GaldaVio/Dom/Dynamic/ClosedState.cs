/// <summary>
/// The state of a sub-session that is not logged in: a login is checked at once (no throttle); every other
/// request gets an empty answer.
/// </summary>
internal sealed class ClosedState : DynamicRequestHandlerBase
{
    public override GaldaVio.Dom.Dynamic.ServerResponse InvokeCommand(RequestTracker tracker, ClientSession session, string user, string password)
    {
        return HandleWithContext(tracker, session, user, password);
    }
}
