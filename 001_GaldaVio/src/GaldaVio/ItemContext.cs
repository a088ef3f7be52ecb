/// <summary>
/// Extends the context arguments with a TimedValueItem owner which, unlike the collection, SetOwner
/// can replace after construction.
/// </summary>
internal sealed class ItemContext : ContextEventArgs
{
    private TimedValueItem _owner;

    internal ItemContext(TimedValueItem owner, ItemCollection collection) : base(collection)
    {
        SetOwner(owner);
    }

    internal TimedValueItem GetOwner()
    {
        return _owner;
    }

    internal void SetOwner(TimedValueItem value)
    {
        _owner = value;
    }
}
