/// <summary>
/// A selection control: it shows the value of its data point within its range.
/// </summary>
internal sealed class SelectionControl : ModeControl
{
    public SelectionControl()
    {
        itemType = ResourceStringTable.GetString(-386567990);
        SetKind(ResourceStringTable.GetString(-386567990));
    }
}
