internal sealed class NamedOperation : LifecycleNode
{
    public NamedOperation()
    {
    }

    public NamedOperation(string e)
    {
        SetName(e);
    }
}
