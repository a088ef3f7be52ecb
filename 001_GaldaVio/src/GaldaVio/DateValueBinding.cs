/*
 * Binds a date to a client-side date input. The constructor adds a DateTimeInput child and a
 * DataField holding a BlobValue, then marks the binding unknown. Incoming entries reach
 * NotifyItemChanged, which turns an OLE Automation number or a BlobValue into a DateTime, stores
 * it in the data field and calls Reset. Reset pushes either defaults or that date to the base
 * element and then to the input node. The unknown flag lives in subscriptionManager, which also
 * answers every IProjectController query, so subscription state and display state share one
 * object.
 */
using System;
using System.Collections.Generic;

using GaldaVio.Dom.Dynamic;

using log4net;

internal sealed class DateValueBinding : ElementNode, IProjectController
{
    private DateTimeInput clientNode;
    private DataField dateCell;
    /// <summary>
    /// Holds both the registrations used by the IProjectController members and the unknown flag
    /// read by IsUnknown; the initializer runs before the constructor body, so it exists when the
    /// constructor calls SetUnknown.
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

    public DateValueBinding()
    {
        SetClientNode(new DateTimeInput(ResourceStringTable.GetString(-386576855)));
        AddItem(GetClientNode());
        SetDateCell(new DataField(ResourceStringTable.GetString(-386590072), new BlobValue()));
        AddItem(GetDateCell());
        // Starting unknown makes Reset show defaults until a usable date arrives through
        // NotifyItemChanged.
        SetUnknown(true);
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(DateValueBinding));

    internal DateTimeInput GetClientNode()
    {
        return clientNode;
    }

    private void SetClientNode(DateTimeInput node)
    {
        clientNode = node;
    }

    internal DataField GetDateCell()
    {
        return dateCell;
    }

    private void SetDateCell(DataField cell)
    {
        dateCell = cell;
    }

    internal bool IsUnknown()
    {
        return subscriptionManager.IsUnknown();
    }

    internal void SetUnknown(bool suspended)
    {
        subscriptionManager.SetUnknown(suspended);
    }

    internal override void Initialize()
    {
        base.Initialize();
        // Subscribes to the input node's slot changes only after the base element has initialized.
        SubscribeSlotChanges(GetClientNode());
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        // Reset runs after the base attributes load, so the input shows defaults or the stored
        // date on top of them.
        Reset();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        // Add expects this key to be absent from the base dictionary; the next line also requires
        // the base to have put a list of node dictionaries under its key, which then receives the
        // input node's entry.
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386590019));
        (dictionary[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>).Add(ElementNode.CreateNodeDictionary(GetClientNode()));
        return dictionary;
    }

    /// <summary>
    /// This handler and the three after it return false whatever flag they are given.
    /// </summary>
    internal override bool HandleActivate(bool flag)
    {
        return false;
    }

    internal override bool HandleIncrease(bool flag)
    {
        return false;
    }

    internal override bool HandleReset(bool flag)
    {
        return false;
    }

    internal override bool HandleConfirm(bool flag)
    {
        return false;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    public void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        BlobValue value = null;
        // A DoubleValue is read as an OLE Automation date, where the whole part counts days from
        // the OLE base date and the fraction is the time of day, so 1.5 means one day and twelve
        // hours after it.
        if (args.GetItemEntry().GetValue() is DoubleValue)
        {
            value = new BlobValue(DateTime.FromOADate((args.GetItemEntry().GetValue() as DoubleValue).GetValue()));
        }
        else
        {
            value = args.GetItemEntry().GetValue() as BlobValue;
        }
        // Any other value type leaves value null, so the entry is ignored and both the unknown
        // flag and the stored date stay as they were.
        if (value != null)
        {
            SetUnknown(false);
            GetDateCell().SetDateValue(value.GetValue());
            Reset();
        }
    }

    internal override void Reset()
    {
        // While unknown, defaults are applied and the stored date is never read.
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        ApplyDateToAll(ResourceStringTable.GetString(-386590647), GetDateCell().GetDateValue());
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        // Base defaults go first and the input node second, the same order ApplyDateToAll uses for
        // dates.
        ApplyDefaults(GetClientNode());
    }

    internal override void ApplyDateToAll(string operation, DateTime date)
    {
        base.ApplyDateToAll(operation, date);
        ApplyDateValue(GetClientNode(), operation, date);
    }

    /// <summary>
    /// This member and the IProjectController members after it, up to SaveAll, pass straight
    /// through to subscriptionManager.
    /// </summary>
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

    public void CollectActiveIds(HashSet<Guid> projectIds)
    {
        subscriptionManager.CollectActiveIds(projectIds);
    }

    public void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> links)
    {
        subscriptionManager.CollectSubscriptions(links);
    }

    public void UpdateDataPoint(GuidPairKey key, string name, string value, string unit)
    {
        subscriptionManager.UpdateDataPoint(key, name, value, unit);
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
