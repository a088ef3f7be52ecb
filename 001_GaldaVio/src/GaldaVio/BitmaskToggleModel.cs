using System;
using log4net;

internal sealed class BitmaskToggleModel : ControlBase
{
    private static readonly ILog L = LogManager.GetLogger(typeof(BitmaskToggleModel));

    private DataField countItem;
    private DataField enabledItem;
    private bool isActive;

    public BitmaskToggleModel()
    {
        BindingRegistry.SetMinimum(1d);
        BindingRegistry.SetMaximum(4d);

        SetCountItem(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386590601), StatusLabels.GetInstance()));
        AddItem(GetCountItem());

        SetEnabledItem(new DataField(ResourceStringTable.GetString(-386590611), new BooleanValue(false)));
        AddItem(GetEnabledItem());

        SetKind(ResourceStringTable.GetString(-386590334));
    }

    internal DataField GetCountItem()
    {
        return countItem;
    }

    private void SetCountItem(DataField value)
    {
        countItem = value;
    }

    internal DataField GetEnabledItem()
    {
        return enabledItem;
    }

    private void SetEnabledItem(DataField value)
    {
        enabledItem = value;
    }

    internal int GetCount()
    {
        return GetCountItem().GetIntValue();
    }

    internal void SetCount(int value)
    {
        GetCountItem().SetIntValue(value);
    }

    internal bool IsEnabled()
    {
        return GetEnabledItem().GetBoolValue();
    }

    internal void SetEnabled(bool value)
    {
        GetEnabledItem().SetBoolValue(value);
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreatePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386590281));
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool HandleActivate(bool active)
    {
        if (base.HandleActivate(active))
        {
            return true;
        }

        if (GetLockedField().GetBoolValue())
        {
            return true;
        }

        SendCount(active);
        return true;
    }

    internal override void ApplyActivate(bool state)
    {
        SendCount(state);
    }

    private void SendCount(bool state)
    {
        SendValue(ResourceStringTable.GetString(-386590256), GetCount());
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        DoubleValue number = args.GetItemEntry().GetValue() as DoubleValue;
        if (number != null && HasProject(args.GetItemEntry().GetKey().GetSecondId()))
        {
            int mask = (int)number.ToDouble();
            bool active = false;

            if (!IsEnabled())
            {
                if ((mask & (int)Math.Pow(2d, GetCount() - 1)) > 0)
                {
                    active = true;
                }
            }
            else if (mask == GetCount())
            {
                active = true;
            }

            if (IsUnknown() || active != isActive)
            {
                SetUnknown(false);
                isActive = active;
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

        if (isActive)
        {
            ApplyDoubleToAll(ResourceStringTable.GetString(-386571114), 1d);
            return;
        }

        ApplyDoubleToAll(ResourceStringTable.GetString(-386571088), 0d);
    }
}
