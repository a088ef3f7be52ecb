using System;
using System.Collections.Generic;
using log4net;
using GaldaVio.Dom.Dynamic;

internal sealed class RangeSliderModel : ModeControl
{
    private static readonly ILog L = LogManager.GetLogger(typeof(RangeSliderModel));

    private DataField minimumSetting;
    private DataField maximumSetting;
    private DataField currentSetting;
    private bool hasInputBinding;
    private bool hasExtraBinding;

    internal DataField positionItem = new DataField(ResourceStringTable.GetString(-386592587), new DoubleValue(0d));

    public RangeSliderModel()
    {
        ControlKind = ResourceStringTable.GetString(-386592685);
        Bindings.SetMinimum(0d);
        Bindings.SetMaximum(100d);
        IsInteractive = true;

        positionItem.AddValueChangedHandler(new EventHandler(OnItemValueChanged));

        SetMinimumSetting(new DataField(ResourceStringTable.GetString(-386592547), new BooleanValue(true)));
        AddItem(GetMinimumSetting());

        SetMaximumSetting(new DataField(ResourceStringTable.GetString(-386592522), new StringValue(ResourceStringTable.GetString(-386574088))));
        AddItem(GetMaximumSetting());

        SetCurrentSetting(new DataField(ResourceStringTable.GetString(-386592535), new StringValue(ResourceStringTable.GetString(-386592740))));
        AddItem(GetCurrentSetting());

        SetControlName(ResourceStringTable.GetString(-386592695));
    }

    internal DataField GetMinimumSetting()
    {
        return minimumSetting;
    }

    private void SetMinimumSetting(DataField value)
    {
        minimumSetting = value;
    }

    internal DataField GetMaximumSetting()
    {
        return maximumSetting;
    }

    private void SetMaximumSetting(DataField value)
    {
        maximumSetting = value;
    }

    internal DataField GetCurrentSetting()
    {
        return currentSetting;
    }

    private void SetCurrentSetting(DataField value)
    {
        currentSetting = value;
    }

    internal bool GetMinimumFlag()
    {
        return GetMinimumSetting().GetBoolValue();
    }

    internal void SetMinimumFlag(bool value)
    {
        GetMinimumSetting().SetBoolValue(value);
    }

    internal string GetMaximumText()
    {
        return GetMaximumSetting().GetStringValue();
    }

    internal void SetMaximumText(string value)
    {
        GetMaximumSetting().SetStringValue(value);
    }

    internal string GetCurrentText()
    {
        return GetCurrentSetting().GetStringValue();
    }

    internal void SetCurrentText(string value)
    {
        GetCurrentSetting().SetStringValue(value);
    }

    internal override void OnLoad()
    {
        base.OnLoad();
        positionItem.SetDoubleValue(Bindings.GetMinimum());
        hasExtraBinding = Bindings.HasBinding(ResourceStringTable.GetString(-386592642));
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPanelFactory().CreatePanel(owner, Bindings.GetConfiguration().GetCodeText(), ResourceStringTable.GetString(-386592366));
    }

    internal override bool OnActivate(bool active)
    {
        if (base.OnActivate(active))
        {
            return true;
        }

        GetInactiveItem().GetBoolValue();
        return true;
    }

    internal override void OnSliderChanged(double value)
    {
        SendValue(ResourceStringTable.GetString(-386589559), value);
    }

    public override void AddDependencies(IDictionary<Guid, HashSet<GuidPairKey>> dependencies)
    {
        hasInputBinding = Bindings.HasBinding(ResourceStringTable.GetString(-386589478));
        SaveState(dependencies, hasInputBinding, ResourceStringTable.GetString(-386589478), ResourceStringTable.GetString(-386589559));
        SaveState(dependencies, hasExtraBinding, ResourceStringTable.GetString(-386592642), ResourceStringTable.GetString(-386592632));
    }

    internal override IDictionary<string, object> BuildState(ClientDomOperation operation)
    {
        IDictionary<string, object> rv = base.BuildState(operation);
        rv.Add(ResourceStringTable.GetString(-386566264), Bindings.GetMinimum());
        rv.Add(ResourceStringTable.GetString(-386566217), Bindings.GetMaximum());
        rv.Add(ResourceStringTable.GetString(-386592547), GetMinimumSetting().GetDisplayLabel());
        rv.Add(ResourceStringTable.GetString(-386592522), GetMaximumSetting().GetDisplayLabel());
        rv.Add(ResourceStringTable.GetString(-386592535), GetCurrentSetting().GetDisplayLabel());
        rv.Add(ResourceStringTable.GetString(-386592587), positionItem.GetDisplayLabel());
        return rv;
    }

    internal override bool CanApply(object sender, ValueChangeArgs args)
    {
        NumericFieldGroup group = args as NumericFieldGroup;
        if (group != null && !double.IsNaN(group.RadiusValue()))
        {
            double value = GaldaVio.DataTypes.ExtensionMethods.Clamp<double>(group.RadiusValue(), Bindings.GetMinimum(), Bindings.GetMaximum());
            SendValue(ResourceStringTable.GetString(-386589559), value);
        }

        return true;
    }

    public override void OnChanged(object sender, EntryEventArgs args)
    {
        if (MatchesBinding(args, ResourceStringTable.GetString(-386592642)))
        {
            base.OnChanged(sender, args);
        }

        if (args == null || args.GetItemEntry() == null || args.GetItemEntry().GetValue() == null || !(args.GetItemEntry().GetValue() is DoubleValue))
        {
            L.Warn(ResourceStringTable.GetString(-386590711));
            return;
        }

        string bindingName = Bindings.GetBindingName(args.GetItemEntry().GetKey());
        double value = (args.GetItemEntry().GetValue() as DoubleValue).ToDouble();
        if (hasInputBinding && bindingName == ResourceStringTable.GetString(-386589478) || !hasInputBinding && bindingName == ResourceStringTable.GetString(-386589559))
        {
            positionItem.SetDoubleValue(GaldaVio.DataTypes.ExtensionMethods.Clamp<double>(value, Bindings.GetMinimum(), Bindings.GetMaximum()));
        }
    }
}
