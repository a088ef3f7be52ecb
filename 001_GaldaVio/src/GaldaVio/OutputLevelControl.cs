/// <summary>
/// An output level control: it shows the value of its data point within its range.
/// </summary>
internal sealed class OutputLevelControl : ModeControl
{
    public OutputLevelControl()
    {
        itemType = ResourceStringTable.GetString(-386589416);
        SetKind(ResourceStringTable.GetString(-386589416));
    }
}
