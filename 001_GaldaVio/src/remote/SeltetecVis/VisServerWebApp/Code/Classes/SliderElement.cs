/// <summary>
/// Sends levels through SendValue under one resource-string key; SetLevel acts only in mode 0,
/// while step and hold notices pass on any level that is not NaN.
/// </summary>
internal sealed class SliderElement : DimmerControl
{
    public SliderElement()
    {
        SetKind(ResourceStringTable.GetString(-386591954));
    }

    internal override void ResetValue()
    {
        base.ResetValue();
        // Mode 0 is the only mode in which SetLevel accepts a level, so a reset lets direct level
        // sets through again.
        SetMode(0);
    }

    internal override void SetLevel(double level)
    {
        if (GetMode() == 0 && !double.IsNaN(level))
        {
            currentLevel = level;
            SendValue(ResourceStringTable.GetString(-386589559), currentLevel);
        }
    }

    protected override void NotifyStepChanged(bool active, double level)
    {
        if (!double.IsNaN(level))
        {
            SendValue(ResourceStringTable.GetString(-386589559), level);
        }
    }

    protected override void NotifyHoldChanged(bool active, double level)
    {
        if (!double.IsNaN(level))
        {
            SendValue(ResourceStringTable.GetString(-386589559), level);
        }
    }
}
