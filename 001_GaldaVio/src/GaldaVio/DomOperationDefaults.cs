/// <summary>
///    Node holding the default DOM operation settings.
/// </summary>
internal class DomOperationDefaults : LifecycleNode
{
    /// <summary>
    ///    Initializes a new instance of the <see cref="DomOperationDefaults"/> class.
    /// </summary>
    public DomOperationDefaults()
    {
    }
}
