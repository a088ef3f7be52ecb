/// <summary>
/// A push button whose level setting picks the value sent on activation. Level 0 sends the inverse
/// of the current on state, level 1 sends 1 on press and 0 on release, level 2 always sends 1 and
/// level 3 always sends 0. Any other level sends nothing.
/// </summary>
internal sealed class ThresholdSetting : PushButtonControl
{
    private DataField _levelSetting;

    public ThresholdSetting()
    {
        SetLevelSetting(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386589516), LegendEntries.GetDefault()));
        AddItem(GetLevelSetting());
        SetKind(ResourceStringTable.GetString(-386589531));
    }

    internal DataField GetLevelSetting()
    {
        return _levelSetting;
    }

    private void SetLevelSetting(DataField value)
    {
        _levelSetting = value;
    }

    internal int GetLevel()
    {
        return GetLevelSetting().GetIntValue();
    }

    internal void SetLevel(int value)
    {
        GetLevelSetting().SetIntValue(value);
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool HandleActivate(bool pressed)
    {
        if (base.HandleActivate(pressed))
        {
            return true;
        }
        // A locked control reports the event as handled without sending.
        if (GetLockedField().GetBoolValue())
        {
            return true;
        }
        ApplyLevel(pressed);
        return true;
    }

    private void ApplyLevel(bool pressed)
    {
        double value = ComputeLevel(pressed);
        // NaN marks a level outside 0 to 3, for which no value is sent.
        if (!double.IsNaN(value))
        {
            SendValue(ResourceStringTable.GetString(-386589559), value);
        }
    }

    private double ComputeLevel(bool pressed)
    {
        double value = double.NaN;
        switch (GetLevelSetting().GetIntValue())
        {
            // While the state is unknown, level 0 sends 0. Once known, an on control sends 0 and
            // an off one sends 1.
            case 0:
                if (!IsUnknown())
                {
                    value = isOn ? 0d : 1d;
                }
                else
                {
                    value = 0d;
                }
                break;
            case 1:
                value = pressed ? 1d : 0d;
                break;
            case 2:
                value = 1d;
                break;
            case 3:
                value = 0d;
                break;
        }
        return value;
    }
}
