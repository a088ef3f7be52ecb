using log4net;

/// <summary>
/// Switch control; the level mode decides what value a press sends
/// 0 = toggle 1 = up/down 2 = on 3 = off
/// </summary>
internal class SwitchLevelControl : ControlBase
{
    private DataField _levelModeSetting;
    internal bool isOn;

    public SwitchLevelControl()
    {
        BindingRegistry.SetMinimum(0d);
        BindingRegistry.SetMaximum(1d);
        isOn = false;
        SetLevelModeSetting(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386589516), LegendEntries.GetDefault()));
        AddItem(GetLevelModeSetting());
        SetKind(ResourceStringTable.GetString(-386594683));
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(SwitchLevelControl));

    internal DataField GetLevelModeSetting()
    {
        return _levelModeSetting;
    }

    private void SetLevelModeSetting(DataField field)
    {
        _levelModeSetting = field;
    }

    internal int GetLevelMode()
    {
        return GetLevelModeSetting().GetIntValue();
    }

    internal void SetLevelMode(int index)
    {
        GetLevelModeSetting().SetIntValue(index);
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreateChoicePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386594474),
                LegendEntries.GetDefault().GetNameStrict(GetLevelModeSetting().GetIntValue()));
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool HandleActivate(bool up)
    {
        if (base.HandleActivate(up))
        {
            return true;
        }
        if (GetLockedField().GetBoolValue())
        {
            return true;
        }
        ApplyLevel(up);
        return true;
    }

    internal override void ApplyActivate(bool up)
    {
        ApplyLevel(up);
    }

    private void ApplyLevel(bool up)
    {
        double level = ComputeLevel(up);
        if (!double.IsNaN(level))
        {
            SendValue(ResourceStringTable.GetString(-386589559), level);
        }
    }

    private double ComputeLevel(bool up)
    {
        double level = double.NaN;
        switch (GetLevelModeSetting().GetIntValue())
        {
            case 0:
                if (!IsUnknown())
                {
                    level = isOn ? 0d : 1d;
                }
                else
                {
                    level = 0d;
                }
                break;
            case 1:
                level = up ? 1d : 0d;
                break;
            case 2:
                level = 1d;
                break;
            case 3:
                level = 0d;
                break;
        }
        return level;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386589559)))
        {
            bool on = false;
            double value = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
            if (value == 1d)
            {
                on = true;
            }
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
