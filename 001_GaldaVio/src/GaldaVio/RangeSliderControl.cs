/// <summary>
/// A range slider: it shows the value of its data point within its range.
/// </summary>
internal sealed class RangeSliderControl : ModeControl
{
    public RangeSliderControl()
    {
        itemType = ResourceStringTable.GetString(-386595064);
        SetKind(ResourceStringTable.GetString(-386595064));
    }
}
