/// <summary>
/// listener for the operations of a client session
/// </summary>
internal sealed class OperationListener : ClientSession.ITickable {

    internal OperationListener(RequestTracker tracker, uint value) {
    }

    public void Tick() {
    }
}
