using System;
using System.Collections.Generic;

using log4net;

using GaldaVio.DataTypes;
using GaldaVio.Dom.Dynamic;

internal sealed class LightControl : ModeControl
{
    private DataField levelField;
    private DataField powerOnField;
    private DataField autoModeField;
    private DataField offsetField;
    private DataField maxLevelField;
    private bool hueBound;
    private bool saturationBound;
    private bool valueBound;
    private bool redBound;
    private bool greenBound;
    private bool blueBound;
    private bool argbBound;
    private bool initialized;
    private bool levelBound;
    internal DataField HueDegrees = new DataField(ResourceStringTable.GetString(-386564168), new DoubleValue(0d));
    internal DataField Saturation = new DataField(ResourceStringTable.GetString(-386564192), new DoubleValue(1d));
    internal DataField ValueLevel = new DataField(ResourceStringTable.GetString(-386564184), new DoubleValue(1d));
    internal DataField RedChannel = new DataField(ResourceStringTable.GetString(-386564144), new DoubleValue(255d));
    internal DataField GreenChannel = new DataField(ResourceStringTable.GetString(-386564136), new DoubleValue(0d));
    internal DataField BlueChannel = new DataField(ResourceStringTable.GetString(-386564160), new DoubleValue(0d));
    internal DataField PackedArgb = new DataField(ResourceStringTable.GetString(-386588728), new DoubleValue(0d));
    private bool useHsv = true;

    public LightControl()
    {
        itemType = ResourceStringTable.GetString(-386592376);
        SetLevelField(new DataField(ResourceStringTable.GetString(-386592326), new DoubleValue(127d)));
        AddItem(GetLevel());
        HueDegrees.AddValueChangedHandler(HandleItemChanged);
        Saturation.AddValueChangedHandler(HandleItemChanged);
        ValueLevel.AddValueChangedHandler(HandleItemChanged);
        RedChannel.AddValueChangedHandler(HandleItemChanged);
        GreenChannel.AddValueChangedHandler(HandleItemChanged);
        BlueChannel.AddValueChangedHandler(HandleItemChanged);
        PackedArgb.AddValueChangedHandler(HandleItemChanged);
        SetPowerOnField(new DataField(ResourceStringTable.GetString(-386592341), new BooleanValue(true)));
        AddItem(GetPowerOn());
        SetAutoModeField(new DataField(ResourceStringTable.GetString(-386592289), new BooleanValue(false)));
        AddItem(GetAutoMode());
        SetOffsetField(new DataField(ResourceStringTable.GetString(-386588699), new DoubleValue(0d)));
        AddItem(GetOffset());
        SetMaxLevelField(new DataField(ResourceStringTable.GetString(-386588901), new DoubleValue(255d)));
        AddItem(GetMaxLevel());
        SetKind(ResourceStringTable.GetString(-386592269));
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(LightControl));

    internal DataField GetLevel()
    {
        return levelField;
    }

    private void SetLevelField(DataField field)
    {
        levelField = field;
    }

    internal DataField GetPowerOn()
    {
        return powerOnField;
    }

    private void SetPowerOnField(DataField field)
    {
        powerOnField = field;
    }

    internal DataField GetAutoMode()
    {
        return autoModeField;
    }

    private void SetAutoModeField(DataField field)
    {
        autoModeField = field;
    }

    internal DataField GetOffset()
    {
        return offsetField;
    }

    private void SetOffsetField(DataField field)
    {
        offsetField = field;
    }

    internal DataField GetMaxLevel()
    {
        return maxLevelField;
    }

    private void SetMaxLevelField(DataField field)
    {
        maxLevelField = field;
    }

    internal double GetLevelValue()
    {
        return GetLevel().GetDoubleValue();
    }

    internal void SetLevelValue(double value)
    {
        GetLevel().SetDoubleValue(value);
    }

    internal bool IsPowerOn()
    {
        return GetPowerOn().GetBoolValue();
    }

    internal void SetPowerOnState(bool value)
    {
        GetPowerOn().SetBoolValue(value);
    }

    internal bool IsAutoMode()
    {
        return GetAutoMode().GetBoolValue();
    }

    internal void SetAutoModeState(bool value)
    {
        GetAutoMode().SetBoolValue(value);
    }

    internal double GetOffsetValue()
    {
        return GetOffset().GetDoubleValue();
    }

    internal void SetOffsetValue(double value)
    {
        GetOffset().SetDoubleValue(value);
    }

    internal double GetMaxValue()
    {
        return GetMaxLevel().GetDoubleValue();
    }

    internal void SetMaxValue(double value)
    {
        GetMaxLevel().SetDoubleValue(value);
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreatePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386592284));
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        hueBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386588862));
        saturationBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386588813));
        valueBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386588821));
        redBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386590562));
        greenBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386590577));
        blueBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386590558));
        argbBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386590491));
        levelBound = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386589478));
        bool redTarget = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386592490));
        bool argbTarget = BindingRegistry.HasRegistrations(ResourceStringTable.GetString(-386588707));
        if (hueBound && saturationBound && valueBound)
        {
            useHsv = true;
        }
        else if (redBound && greenBound && blueBound)
        {
            useHsv = false;
        }
        else if (redTarget || argbTarget)
        {
            useHsv = false;
        }
        else
        {
            useHsv = true;
        }
        SetPowerOnState(useHsv);
    }

    public override void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> updates)
    {
        AddLinks(updates, hueBound, ResourceStringTable.GetString(-386588862), ResourceStringTable.GetString(-386592512));
        AddLinks(updates, saturationBound, ResourceStringTable.GetString(-386588813), ResourceStringTable.GetString(-386592502));
        AddLinks(updates, valueBound, ResourceStringTable.GetString(-386588821), ResourceStringTable.GetString(-386568205));
        AddLinks(updates, redBound, ResourceStringTable.GetString(-386590562), ResourceStringTable.GetString(-386592490));
        AddLinks(updates, greenBound, ResourceStringTable.GetString(-386590577), ResourceStringTable.GetString(-386592453));
        AddLinks(updates, blueBound, ResourceStringTable.GetString(-386590558), ResourceStringTable.GetString(-386592473));
        AddLinks(updates, argbBound, ResourceStringTable.GetString(-386590491), ResourceStringTable.GetString(-386588707));
        AddLinks(updates, levelBound, ResourceStringTable.GetString(-386589478), ResourceStringTable.GetString(-386592632));
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> state = base.BuildClientDictionary(operation);
        state[ResourceStringTable.GetString(-386592326)] = GetLevel().GetDisplayText();
        state[ResourceStringTable.GetString(-386592341)] = GetPowerOn().GetDisplayText();
        state[ResourceStringTable.GetString(-386592289)] = GetAutoMode().GetDisplayText();
        if (useHsv)
        {
            state[ResourceStringTable.GetString(-386564168)] = HueDegrees.GetDisplayText();
            state[ResourceStringTable.GetString(-386564192)] = Saturation.GetDisplayText();
            state[ResourceStringTable.GetString(-386564184)] = ValueLevel.GetDisplayText();
        }
        else
        {
            state[ResourceStringTable.GetString(-386564144)] = RedChannel.GetDisplayText();
            state[ResourceStringTable.GetString(-386564136)] = GreenChannel.GetDisplayText();
            state[ResourceStringTable.GetString(-386564160)] = BlueChannel.GetDisplayText();
        }
        return state;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        NumericFieldGroup group = args as NumericFieldGroup;
        if (group != null)
        {
            ApplyColor(group.QuantityValue(),
                ExtensionMethods.Clamp<double>(group.WidthValue(), 0d, 360d),
                ExtensionMethods.Clamp<double>(group.HeightValue(), 0d, 1d),
                ExtensionMethods.Clamp<double>(group.DepthValue(), 0d, 1d),
                ExtensionMethods.Clamp<double>(group.WeightValue(), 0d, 255d),
                ExtensionMethods.Clamp<double>(group.LengthValue(), 0d, 255d),
                ExtensionMethods.Clamp<double>(group.MarginValue(), 0d, 255d),
                GetLevelValue());
        }
        return true;
    }

    private void ApplyColor(int channel, double hue, double saturation, double value, double red, double green, double blue, double level)
    {
        if (!initialized)
        {
            initialized = true;
            SendValue(ResourceStringTable.GetString(-386592512), hue / 359d * GetMaxValue());
            SendValue(ResourceStringTable.GetString(-386592502), Math.Floor(GetMaxValue() * saturation));
            SendValue(ResourceStringTable.GetString(-386568205), Math.Floor(GetMaxValue() * value));
        }
        else if (channel == 0)
        {
            SendValue(ResourceStringTable.GetString(-386592512), hue / 359d * GetMaxValue());
        }
        else if (channel == 1)
        {
            SendValue(ResourceStringTable.GetString(-386592502), Math.Floor(GetMaxValue() * saturation));
        }
        else if (channel == 2)
        {
            SendValue(ResourceStringTable.GetString(-386568205), Math.Floor(GetMaxValue() * value));
        }
        SendValue(ResourceStringTable.GetString(-386592490), red / 255d * GetMaxValue());
        SendValue(ResourceStringTable.GetString(-386592453), green / 255d * GetMaxValue());
        SendValue(ResourceStringTable.GetString(-386592473), blue / 255d * GetMaxValue());
        SendValue(ResourceStringTable.GetString(-386592430), level);
        uint redBits = Convert.ToUInt32(red) << 16;
        uint greenBits = Convert.ToUInt32(green) << 8;
        uint blueBits = Convert.ToUInt32(blue);
        uint packed = Convert.ToUInt32(level) << 24 | redBits | greenBits | blueBits;
        SendValue(ResourceStringTable.GetString(-386588707), Convert.ToDouble(packed));
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386589478)))
        {
            base.NotifyItemChanged(sender, args);
        }
        string name = BindingRegistry.GetDataPointName(args.GetItemEntry().GetKey());
        if (args == null || args.GetItemEntry() == null || args.GetItemEntry().GetValue() == null || !(args.GetItemEntry().GetValue() is DoubleValue))
        {
            log.Warn(ResourceStringTable.GetString(-386590711));
            return;
        }
        double value = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
        if (useHsv)
        {
            if (hueBound && name == ResourceStringTable.GetString(-386588862) || !hueBound && name == ResourceStringTable.GetString(-386592512))
            {
                HueDegrees.SetDoubleValue(ExtensionMethods.Clamp<double>(value, 0d, GetMaxValue()) / GetMaxValue() * 359d);
                return;
            }
            if (saturationBound && name == ResourceStringTable.GetString(-386588813) || !saturationBound && name == ResourceStringTable.GetString(-386592502))
            {
                Saturation.SetDoubleValue(ExtensionMethods.Clamp<double>(value, 0d, GetMaxValue()) / GetMaxValue());
                return;
            }
            if (valueBound && name == ResourceStringTable.GetString(-386588821) || !valueBound && name == ResourceStringTable.GetString(-386568205))
            {
                ValueLevel.SetDoubleValue(ExtensionMethods.Clamp<double>(value, 0d, GetMaxValue()) / GetMaxValue());
                return;
            }
        }
        else
        {
            double rawValue = value;
            value = value / GetMaxValue() * 255d;
            if (redBound && name == ResourceStringTable.GetString(-386590562) || !redBound && name == ResourceStringTable.GetString(-386592490))
            {
                RedChannel.SetDoubleValue(ExtensionMethods.Clamp<double>(value, 0d, 255d));
                return;
            }
            if (greenBound && name == ResourceStringTable.GetString(-386590577) || !greenBound && name == ResourceStringTable.GetString(-386592453))
            {
                GreenChannel.SetDoubleValue(ExtensionMethods.Clamp<double>(value, 0d, 255d));
                return;
            }
            if (blueBound && name == ResourceStringTable.GetString(-386590558) || !blueBound && name == ResourceStringTable.GetString(-386592473))
            {
                BlueChannel.SetDoubleValue(ExtensionMethods.Clamp<double>(value, 0d, 255d));
                return;
            }
            if (argbBound && name == ResourceStringTable.GetString(-386590491) || !argbBound && name == ResourceStringTable.GetString(-386588707))
            {
                uint packed = Convert.ToUInt32(rawValue);
                RedChannel.SetDoubleValue(ExtensionMethods.Clamp<double>(Convert.ToDouble(packed >> 16 & 255u), 0d, 255d));
                GreenChannel.SetDoubleValue(ExtensionMethods.Clamp<double>(Convert.ToDouble(packed >> 8 & 255u), 0d, 255d));
                BlueChannel.SetDoubleValue(ExtensionMethods.Clamp<double>(Convert.ToDouble(packed & 255u), 0d, 255d));
                PackedArgb.SetDoubleValue(Convert.ToDouble(packed));
            }
        }
    }
}
