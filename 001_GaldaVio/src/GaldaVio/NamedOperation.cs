/// <summary>
/// LifecycleNode whose optional name is set through SetName at construction.
/// </summary>
internal sealed class NamedOperation : LifecycleNode
{
    public NamedOperation()
    {
    }

    public NamedOperation(string name)
    {
        SetName(name);
    }
}
