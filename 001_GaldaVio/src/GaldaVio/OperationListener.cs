/// <summary>
/// listener for the operations of a client session
/// </summary>
internal sealed class OperationListener : ClientSession.ITickable {

    internal OperationListener(RequestTracker tracker, uint value) {
    }

    public void __nd5ebee67d02f05df292c7a2f() {
    }
}
