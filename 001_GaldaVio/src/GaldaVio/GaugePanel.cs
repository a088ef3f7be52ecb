using log4net;

/// <summary>
/// A control that shows a numeric data point value as a gauge.
/// </summary>
internal sealed class GaugePanel : ControlBase
{
    /// <summary>
    /// A logger for logging.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(GaugePanel));

    /// <summary>
    /// Default constructor.
    /// </summary>
    public GaugePanel()
    {
        BindingRegistry.SetMaximum(100d);
        BindingRegistry.SetMinimum(0d);
        SetKind(ResourceStringTable.GetString(-386592089));
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool HandleActivate(bool value)
    {
        if (base.HandleActivate(value))
        {
            return true;
        }
        GetLockedField().GetBoolValue();
        return true;
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        double value = ReadGaugeValue(args.GetItemEntry());
        if (!double.IsNaN(value))
        {
            if (IsUnknown() || value != GetValueField().GetDoubleValue())
            {
                SetUnknown(false);
                GetValueField().SetDoubleValue(value);
                Reset();
                return;
            }
        }
        else if (args.GetItemEntry() != null)
        {
            StringValue text = args.GetItemEntry().GetValue() as StringValue;
            if (text != null)
            {
                SetUnknown(false);
                ApplyTitle(text.GetValue());
            }
        }
    }

    /// <summary>
    /// Reads the numeric value of an entry that belongs to the gauge data point.
    /// </summary>
    /// <param name="item">The entry.</param>
    /// <returns>The value, or NaN if the entry carries no gauge value.</returns>
    private double ReadGaugeValue(TimedValueItem item)
    {
        double result = double.NaN;
        if (item != null && item.GetValue() is DoubleValue && BindingRegistry.GetDataPointName(item.GetKey()) == ResourceStringTable.GetString(-386589478))
        {
            result = (item.GetValue() as DoubleValue).GetValue();
        }
        return result;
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

    /// <summary>
    /// Sets the title text in the view settings of the control.
    /// </summary>
    /// <param name="title">The new title.</param>
    private void ApplyTitle(string title)
    {
        DomOperationDefaults settings = GetDataStore().CreateSettings(GetHeader().GetName(), BindingRegistry.GetMinimum(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
        if (settings != null)
        {
            ViewSettings2 view = settings as ViewSettings2;
            if (view != null)
            {
                view.SetTitleText(title);
                GetHeader().MergeFrom(settings);
            }
        }
    }
}
