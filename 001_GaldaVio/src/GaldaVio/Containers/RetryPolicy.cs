/// <summary>
/// A DimmerControl whose kind comes from the resource string table, switched to mode 1 after base
/// initialization.
/// </summary>
internal sealed class RetryPolicy : DimmerControl
{
    public RetryPolicy()
    {
        SetKind(ResourceStringTable.GetString(-386592121));
    }

    internal override void Initialize()
    {
        base.Initialize();
        SetMode(1);
    }
}
