/// <summary>
/// A dimmer on the "set value" data point, range 0..100. Mode 0 takes a level from the client (SetLevel);
/// the state message steps the level by the step setting, the toggle message holds (dims to the end of the
/// range while pressed). Step and hold go out through NotifyStepChanged / NotifyHoldChanged.
/// </summary>
internal class DimmerControl : ControlBase
{
    private int mode;
    private DataField stepSetting;
    internal double currentLevel;

    public DimmerControl()
    {
        BindingRegistry.SetMinimum(0d);
        BindingRegistry.SetMaximum(100d);
        stepSetting = new DataField(ResourceStringTable.GetString(-386589652), new IntValue(10));
        AddItem(stepSetting);
        currentLevel = 0d;
        SetKind(ResourceStringTable.GetString(-386595287));
    }

    internal int GetMode()
    {
        return mode;
    }

    internal void SetMode(int value)
    {
        mode = value;
    }

    internal int GetStep()
    {
        return stepSetting.GetIntValue();
    }

    /// <summary>
    /// Starts from the bottom of the range.
    /// </summary>
    internal virtual void ResetValue()
    {
        currentLevel = BindingRegistry.GetMinimum();
    }

    internal virtual void SetLevel(double level)
    {
        if (GetMode() == 0)
        {
            currentLevel = NormalizeValue(level);
            SendValue(ResourceStringTable.GetString(-386589559), currentLevel);
        }
    }

    protected virtual void NotifyStepChanged(bool active, double level)
    {
        SendValue(ResourceStringTable.GetString(-386589559), level);
    }

    protected virtual void NotifyHoldChanged(bool active, double level)
    {
        SendValue(ResourceStringTable.GetString(-386589559), level);
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        ResetValue();
    }

    /// <summary>
    /// A level from the client (the offset of a NumericFieldGroup).
    /// </summary>
    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        NumericFieldGroup group = args as NumericFieldGroup;
        if (group != null && !double.IsNaN(group.OffsetValue()))
        {
            SetLevel(group.OffsetValue());
        }
        return true;
    }

    internal override bool HandleActivate(bool up)
    {
        if (base.HandleActivate(up) || GetLockedField().GetBoolValue())
        {
            return true;
        }
        currentLevel = NormalizeValue(currentLevel + (up ? GetStep() : -GetStep()));
        NotifyStepChanged(up, currentLevel);
        return true;
    }

    internal override bool HandleIncrease(bool up)
    {
        if (base.HandleIncrease(up) || GetLockedField().GetBoolValue())
        {
            return true;
        }
        NotifyHoldChanged(up, up ? BindingRegistry.GetMaximum() : currentLevel);
        return true;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386589559)))
        {
            currentLevel = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
            base.NotifyItemChanged(sender, args);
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
        ApplyPointToAll(GetValueField().GetDoubleValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
    }
}
