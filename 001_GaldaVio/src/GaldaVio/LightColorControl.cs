/// <summary>
/// A light color control: it shows the value of its data point within its range.
/// </summary>
internal sealed class LightColorControl : ModeControl
{
    public LightColorControl()
    {
        itemType = ResourceStringTable.GetString(-386594970);
        SetKind(ResourceStringTable.GetString(-386594970));
    }
}
