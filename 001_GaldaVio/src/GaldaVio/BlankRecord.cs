/// <summary>
/// An empty named node.
/// </summary>
internal sealed class BlankRecord : LifecycleNode
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public BlankRecord()
        : this(string.Empty)
    {
    }

    /// <summary>
    /// Constructor with name.
    /// </summary>
    /// <param name="name">The name of the node.</param>
    public BlankRecord(string name)
    {
        // The default constructor passes an empty string here, so the name is never left unset.
        SetName(name);
    }
}
