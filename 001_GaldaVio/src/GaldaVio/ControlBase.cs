using System;
using System.Collections.Generic;
using GaldaVio.Dom.Dynamic;

/// <summary>
/// A control bound to data points: SubscriptionBase's registrations, value field and "no value yet" flag,
/// plus what the controls share on top of them: the lock the client sets with the state message, a percent
/// field, a header view, the range helpers and the configuration panel of the control.
/// </summary>
internal abstract class ControlBase : SubscriptionBase
{
    private DataField lockedField;
    private DataField percentField;
    private ViewSettings2 header;
    internal bool isInteractive;
    internal bool repeatsOnHold;
    internal double displayValue;
    internal bool ParamInitFlag;
    internal bool ParamInitReceiveFlag;
    private bool requiredDrawing = true;
    private string clientType;

    protected ControlBase()
    {
        lockedField = new DataField(ResourceStringTable.GetString(-386500715), new BooleanValue(false));
        AddItem(lockedField);
        percentField = new DataField(ResourceStringTable.GetString(-386500716), new DoubleValue(0d));
        AddItem(percentField);
        header = new ViewSettings2(ResourceStringTable.GetString(-386500717));
        AddItem(header);
    }

    /// <summary>
    /// The control's registrations, range and configuration panel.
    /// </summary>
    internal SubscriptionManager BindingRegistry
    {
        get { return subscriptionManager; }
    }

    /// <summary>
    /// Whether the client draws the control.
    /// </summary>
    internal void SetRequiredDrawing(bool value)
    {
        requiredDrawing = value;
    }

    /// <summary>
    /// The type of the client's widget for the control, when it is not the control's kind.
    /// </summary>
    internal void SetType(string value)
    {
        clientType = value;
    }

    internal DataField GetLockedField()
    {
        return lockedField;
    }

    internal DataField GetPercentField()
    {
        return percentField;
    }

    internal ViewSettings2 GetHeader()
    {
        return header;
    }

    internal IEnumerable<TimedKey> GetKeys()
    {
        return BindingRegistry.GetAllRegistrations();
    }

    internal void UpdateDisplayValue(double value)
    {
        displayValue = value;
    }

    /// <summary>
    /// The value clamped to the control's range.
    /// </summary>
    internal double NormalizeValue(double value)
    {
        return Math.Max(BindingRegistry.GetMinimum(), Math.Min(BindingRegistry.GetMaximum(), value));
    }

    /// <summary>
    /// Adds the registrations of the alias name (when it is bound) or else of the default name to the links.
    /// </summary>
    internal void AddLinks(IDictionary<Guid, HashSet<GuidPairKey>> links, bool useAlias, string aliasName, string defaultName)
    {
        BindingRegistry.GroupByKey(links, useAlias ? aliasName : defaultName);
    }

    internal override void SetLocked(bool value, bool locked)
    {
        GetLockedField().SetBoolValue(locked);
    }

    /// <summary>
    /// The configuration panel the control's policy gives for its code; null when the control has none.
    /// </summary>
    internal virtual ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    /// <summary>
    /// Sends a new level of the control to its "set value" data point.
    /// </summary>
    internal virtual void NotifyLevelChanged(double level)
    {
        SendValue(ResourceStringTable.GetString(-386589559), level);
    }

    /// <summary>
    /// The delay in milliseconds the control wants between its parameter writes (0: none).
    /// </summary>
    internal virtual int UpdateInterval
    {
        get { return 0; }
    }

    internal override void Initialize()
    {
        base.Initialize();
        SubscribeSlotChanges(GetHeader());
    }

    /// <summary>
    /// After loading the control shows its state: "no value yet" until its data point reports one.
    /// </summary>
    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        Reset();
    }

    /// <summary>
    /// A value of the control's data point arrived: it becomes the control's value and is shown.
    /// </summary>
    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        DoubleValue value = args.GetItemEntry().GetValue() as DoubleValue;
        if (value != null && (IsUnknown() || value.GetValue() != GetValueField().GetDoubleValue()))
        {
            SetUnknown(false);
            GetValueField().SetDoubleValue(value.GetValue());
            Reset();
        }
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary[ResourceStringTable.GetString(-386565165)] = clientType ?? GetKind();
        dictionary.Add(ResourceStringTable.GetString(-386500718), isInteractive);
        dictionary.Add(ResourceStringTable.GetString(-386500719), repeatsOnHold);
        dictionary.Add(ResourceStringTable.GetString(-386500833), requiredDrawing);
        return dictionary;
    }
}
