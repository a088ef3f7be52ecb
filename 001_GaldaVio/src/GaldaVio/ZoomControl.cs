/// <summary>
/// A zoom control: it shows the value of its data point within its range.
/// </summary>
internal sealed class ZoomControl : ModeControl
{
    public ZoomControl()
    {
        itemType = ResourceStringTable.GetString(-386595191);
        SetKind(ResourceStringTable.GetString(-386595191));
    }
}
