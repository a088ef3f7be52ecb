/// <summary>
/// A button on a data point with the range 0..1: it follows the point's "set value" (1 = on) and shows
/// itself on or off. What a press sends is left to the buttons built on it (ThresholdSetting).
/// </summary>
internal class PushButtonControl : ControlBase
{
    internal bool isOn;

    public PushButtonControl()
    {
        BindingRegistry.SetMinimum(0d);
        BindingRegistry.SetMaximum(1d);
        isOn = false;
        SetKind(ResourceStringTable.GetString(-386589547));
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386589559)))
        {
            double value = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
            bool on = value == 1d;
            if (IsUnknown() || on != isOn)
            {
                SetUnknown(false);
                GetValueField().SetDoubleValue(value);
                GetPercentField().SetDoubleValue(value * 100d);
                isOn = on;
                Reset();
            }
        }
    }

    internal override void Reset()
    {
        base.Reset();
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        if (isOn)
        {
            ApplyDoubleToAll(ResourceStringTable.GetString(-386578106), 1d);
            return;
        }
        ApplyDoubleToAll(ResourceStringTable.GetString(-386578097), 0d);
    }
}
