using System;
using System.Collections.Generic;
using log4net;
using GaldaVio.Dom.Dynamic;

internal sealed class RangeSliderModel : ModeControl
{
    private static readonly ILog L = LogManager.GetLogger(typeof(RangeSliderModel));

    private DataField showMinimumSetting;
    private DataField maximumSetting;
    private DataField currentSetting;
    private bool hasInputBinding;
    private bool hasExtraBinding;

    internal DataField positionItem = new DataField(ResourceStringTable.GetString(-386592587), new DoubleValue(0d));

    public RangeSliderModel()
    {
        itemType = ResourceStringTable.GetString(-386592685);
        BindingRegistry.SetMinimum(0d);
        BindingRegistry.SetMaximum(100d);
        isInteractive = true;

        positionItem.AddValueChangedHandler(new EventHandler(HandleItemChanged));

        SetShowMinimumSetting(new DataField(ResourceStringTable.GetString(-386592547), new BooleanValue(true)));
        AddItem(GetShowMinimumSetting());

        SetMaximumSetting(new DataField(ResourceStringTable.GetString(-386592522), new StringValue(ResourceStringTable.GetString(-386574088))));
        AddItem(GetMaximumSetting());

        SetCurrentSetting(new DataField(ResourceStringTable.GetString(-386592535), new StringValue(ResourceStringTable.GetString(-386592740))));
        AddItem(GetCurrentSetting());

        SetKind(ResourceStringTable.GetString(-386592695));
    }

    internal DataField GetShowMinimumSetting()
    {
        return showMinimumSetting;
    }

    private void SetShowMinimumSetting(DataField value)
    {
        showMinimumSetting = value;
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

    internal bool GetShowMinimum()
    {
        return GetShowMinimumSetting().GetBoolValue();
    }

    internal void SetShowMinimum(bool value)
    {
        GetShowMinimumSetting().SetBoolValue(value);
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

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        positionItem.SetDoubleValue(BindingRegistry.GetMinimum());
        hasExtraBinding = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386592642));
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreatePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386592366));
    }

    internal override bool HandleActivate(bool active)
    {
        if (base.HandleActivate(active))
        {
            return true;
        }

        GetLockedField().GetBoolValue();
        return true;
    }

    internal override void SetPairedValue(double value)
    {
        SendValue(ResourceStringTable.GetString(-386589559), value);
    }

    public override void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> dependencies)
    {
        hasInputBinding = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386589478));
        AddLinks(dependencies, hasInputBinding, ResourceStringTable.GetString(-386589478), ResourceStringTable.GetString(-386589559));
        AddLinks(dependencies, hasExtraBinding, ResourceStringTable.GetString(-386592642), ResourceStringTable.GetString(-386592632));
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> rv = base.BuildClientDictionary(operation);
        rv.Add(ResourceStringTable.GetString(-386566264), BindingRegistry.GetMinimum());
        rv.Add(ResourceStringTable.GetString(-386566217), BindingRegistry.GetMaximum());
        rv.Add(ResourceStringTable.GetString(-386592547), GetShowMinimumSetting().GetDisplayText());
        rv.Add(ResourceStringTable.GetString(-386592522), GetMaximumSetting().GetDisplayText());
        rv.Add(ResourceStringTable.GetString(-386592535), GetCurrentSetting().GetDisplayText());
        rv.Add(ResourceStringTable.GetString(-386592587), positionItem.GetDisplayText());
        return rv;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        NumericFieldGroup group = args as NumericFieldGroup;
        if (group != null && !double.IsNaN(group.RadiusValue()))
        {
            double value = GaldaVio.DataTypes.ExtensionMethods.Clamp<double>(group.RadiusValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
            SendValue(ResourceStringTable.GetString(-386589559), value);
        }

        return true;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386592642)))
        {
            base.NotifyItemChanged(sender, args);
        }

        if (args == null || args.GetItemEntry() == null || args.GetItemEntry().GetValue() == null || !(args.GetItemEntry().GetValue() is DoubleValue))
        {
            L.Warn(ResourceStringTable.GetString(-386590711));
            return;
        }

        string bindingName = BindingRegistry.GetDataPointName(args.GetItemEntry().GetKey());
        double value = (args.GetItemEntry().GetValue() as DoubleValue).ToDouble();
        if (hasInputBinding && bindingName == ResourceStringTable.GetString(-386589478) || !hasInputBinding && bindingName == ResourceStringTable.GetString(-386589559))
        {
            positionItem.SetDoubleValue(GaldaVio.DataTypes.ExtensionMethods.Clamp<double>(value, BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum()));
        }
    }
}
