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
        core.SetHeight(100d);
        core.SetWidth(0d);
        SetTypeName(ResourceStringTable.GetString(-386592089));
    }

    internal override bool HandleAction(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool ApplyPending(bool value)
    {
        if (base.ApplyPending(value))
        {
            return true;
        }
        GetStateField().GetBoolValue();
        return true;
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    public override void OnValueSelected(object sender, EntryEventArgs args)
    {
        double value = ReadGaugeValue(args.GetItemEntry());
        if (!double.IsNaN(value))
        {
            if (IsCompact() || value != GetValueField().GetDoubleValue())
            {
                SetCompact(false);
                GetValueField().SetDoubleValue(value);
                Refresh();
                return;
            }
        }
        else if (args.GetItemEntry() != null)
        {
            StringValue text = args.GetItemEntry().GetValue() as StringValue;
            if (text != null)
            {
                SetCompact(false);
                ApplyTitle(text.GetText());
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
        if (item != null && item.GetValue() is DoubleValue && core.GetDataPointName(item.GetKey()) == ResourceStringTable.GetString(-386589478))
        {
            result = (item.GetValue() as DoubleValue).GetNumber();
        }
        return result;
    }

    internal override void Refresh()
    {
        base.Refresh();
        if (IsCompact())
        {
            ResolveAll();
            return;
        }
        ApplyPointToAll(GetValueField().GetDoubleValue(), core.GetWidth(), core.GetHeight());
    }

    /// <summary>
    /// Sets the title text in the view settings of the control.
    /// </summary>
    /// <param name="title">The new title.</param>
    private void ApplyTitle(string title)
    {
        DomOperationDefaults settings = GetDataStore().CreateSettings(GetItems().GetName(), core.GetWidth(), core.GetWidth(), core.GetHeight());
        if (settings != null)
        {
            ViewSettings2 view = settings as ViewSettings2;
            if (view != null)
            {
                view.SetTitleText(title);
                GetItems().MergeFrom(settings);
            }
        }
    }
}
