/*
 * Shows one date and time on a DOM element: the time stamp of the latest item change the control
 * is notified of, converted to local time. It holds a date-time input child and a blob field that
 * stores that date. Its known or unknown flag, and its subscription and project queries, are
 * delegated to a SubscriptionManager. Each notification marks the control known, stores the date
 * and calls Reset, which pushes either defaults or the stored date to the input. The activate,
 * increase, reset and confirm handlers return false without acting.
 */
using System;
using System.Collections.Generic;
using GaldaVio.Dom.Dynamic;

internal sealed class ClockControl : ElementNode, IProjectController
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClockControl));

    private DateTimeInput _dateTimeInput;
    private DataField _lastUpdated;
    /// <summary>
    /// Holds the known or unknown flag and the subscription state. IsUnknown, SetUnknown and the
    /// IProjectController members read and write through it.
    /// </summary>
    internal SubscriptionManager subscriptionManager = new SubscriptionManager();

    public event EventHandler ValueWritten;
    public event EventHandler StateChanged;
    public event EventHandler LayoutChanged;

    public void AddValueWritten(EventHandler handler) { ValueWritten += handler; }
    public void RemoveValueWritten(EventHandler handler) { ValueWritten -= handler; }
    public void AddStateChanged(EventHandler handler) { StateChanged += handler; }
    public void RemoveStateChanged(EventHandler handler) { StateChanged -= handler; }
    public void AddLayoutChanged(EventHandler handler) { LayoutChanged += handler; }
    public void RemoveLayoutChanged(EventHandler handler) { LayoutChanged -= handler; }

    /// <summary>
    /// The control starts unknown, so a Reset before the first notification shows defaults.
    /// </summary>
    public ClockControl()
    {
        SetDateTimeInput(new DateTimeInput(ResourceStringTable.GetString(-386576855)));
        AddItem(GetDateTimeInput());
        SetLastUpdated(new DataField(ResourceStringTable.GetString(-386590072), new BlobValue()));
        AddItem(GetLastUpdated());
        SetUnknown(true);
    }

    internal DateTimeInput GetDateTimeInput()
    {
        return _dateTimeInput;
    }

    private void SetDateTimeInput(DateTimeInput value)
    {
        _dateTimeInput = value;
    }

    internal DataField GetLastUpdated()
    {
        return _lastUpdated;
    }

    private void SetLastUpdated(DataField value)
    {
        _lastUpdated = value;
    }

    internal bool IsUnknown()
    {
        return subscriptionManager.IsUnknown();
    }

    internal void SetUnknown(bool value)
    {
        subscriptionManager.SetUnknown(value);
    }

    internal override void Initialize()
    {
        base.Initialize();
        SubscribeSlotChanges(GetDateTimeInput());
    }

    /// <summary>
    /// Reset runs after the base call, so defaults or the stored date are applied on top of
    /// whatever the base loaded.
    /// </summary>
    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        Reset();
    }

    /// <summary>
    /// Dictionary.Add throws if the base already added this key. The next statement expects the
    /// base dictionary to hold a list of node dictionaries under the child-list key. It throws
    /// KeyNotFoundException if that key is absent, or NullReferenceException if the value has
    /// another type, and appends the date input's node dictionary to the list.
    /// </summary>
    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386590019));
        (dictionary[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>).Add(ElementNode.CreateNodeDictionary(GetDateTimeInput()));
        return dictionary;
    }

    internal override bool HandleActivate(bool value)
    {
        return false;
    }

    internal override bool HandleIncrease(bool value)
    {
        return false;
    }

    internal override bool HandleReset(bool value)
    {
        return false;
    }

    internal override bool HandleConfirm(bool value)
    {
        return false;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    public void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        // The entry's time stamp is converted to local time before it is stored. GetItemEntry
        // returns null for an entry that is not a TimedValueItem, in which case this line throws.
        BlobValue value = new BlobValue(args.GetItemEntry().GetTimestamp().ToLocalTime());
        if (value != null)
        {
            SetUnknown(false);
            GetLastUpdated().SetDateValue(value.GetValue());
            Reset();
        }
    }

    /// <summary>
    /// While unknown, the input shows defaults. Once a notification has set a date, every Reset
    /// reapplies that stored date under the resource-named slot.
    /// </summary>
    internal override void Reset()
    {
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        ApplyDateToAll(ResourceStringTable.GetString(-386590647), GetLastUpdated().GetDateValue());
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        ApplyDefaults(GetDateTimeInput());
    }

    internal override void ApplyDateToAll(string name, DateTime value)
    {
        base.ApplyDateToAll(name, value);
        ApplyDateValue(GetDateTimeInput(), name, value);
    }

    public bool IsSubscribedTo(GuidPairKey key)
    {
        return subscriptionManager.IsSubscribedTo(key);
    }

    public void AddRegistration(string name, TimedKey key)
    {
        subscriptionManager.AddRegistration(name, key);
    }

    public IList<TimedKey> GetRegistrations(string name)
    {
        return subscriptionManager.GetRegistrations(name);
    }

    public string GetDataPointName(GuidPairKey key)
    {
        return subscriptionManager.GetDataPointName(key);
    }

    public bool HasDefaultRegistrations()
    {
        return subscriptionManager.HasDefaultRegistrations();
    }

    public bool HasProject(Guid projectId)
    {
        return subscriptionManager.HasProject(projectId);
    }

    public bool HasProjectItem(Guid projectId, string itemName)
    {
        return subscriptionManager.HasProjectItem(projectId, itemName);
    }

    public void CollectActiveIds(HashSet<Guid> projects)
    {
        subscriptionManager.CollectActiveIds(projects);
    }

    public void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> links)
    {
        subscriptionManager.CollectSubscriptions(links);
    }

    public void UpdateDataPoint(GuidPairKey key, string name, string type, string value)
    {
        subscriptionManager.UpdateDataPoint(key, name, type, value);
    }

    public void LinkDataPoints(GuidPairKey source, string name, GuidPairKey target)
    {
        subscriptionManager.LinkDataPoints(source, name, target);
    }

    public void SaveAll()
    {
        subscriptionManager.SaveAll();
    }

    public void SetProperty(string name, object value)
    {
    }
}
