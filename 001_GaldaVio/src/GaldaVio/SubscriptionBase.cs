/*
 * Abstract base view that owns a SubscriptionManager and forwards most IProjectController calls to
 * it, adding a double value field and three event handler lists. The constructor adds the value
 * field as an item, marks the state unknown through the manager and attaches the manager to this
 * view. It also routes the manager's value-written event into RaiseValueWritten, so values from
 * the manager reach this view's own valueWritten subscribers. Subclasses must supply
 * NotifyItemChanged, and they can extend CollectSubscriptions and the other virtual members.
 */
using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal abstract class SubscriptionBase : ViewBase, IProjectController
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SubscriptionBase));

    private DataField valueField;

    /// <summary>
    /// Unlike the other two handler fields, this one starts null.
    /// </summary>
    private System.EventHandler layoutChanged;

    /// <summary>
    /// The unknown flag is stored in the manager, not on the view; IsUnknown and SetUnknown only
    /// forward to it.
    /// </summary>
    internal SubscriptionManager subscriptionManager = new SubscriptionManager();

    internal IDictionary<GuidPairKey, EntryEventArgs> pendingEntries = new Dictionary<GuidPairKey, EntryEventArgs>();

    /// <summary>
    /// Starts with an empty handler, so RaiseValueWritten can invoke it without a null check.
    /// Removing every added handler still leaves that empty one.
    /// </summary>
    private System.EventHandler valueWritten = new System.EventHandler((e, @as) => { });

    private System.EventHandler stateChanged = new System.EventHandler((e, @as) => { });

    public SubscriptionBase()
    {
        SetValueField(new DataField(ResourceStringTable.GetString(-386590072), new DoubleValue(0d), false));
        AddItem(GetValueField());
        // Field initializers run before this body, so subscriptionManager already exists when
        // SetUnknown forwards to it.
        SetUnknown(true);
        subscriptionManager.AttachTo(this);
        subscriptionManager.AddValueWritten(new System.EventHandler(RaiseValueWritten));
        SetKind(ResourceStringTable.GetString(-386594058));
    }

    internal DataField GetValueField()
    {
        return valueField;
    }

    private void SetValueField(DataField e)
    {
        valueField = e;
    }

    internal double GetCurrentValue() => GetValueField().GetDoubleValue();

    internal void SetCurrentValue(double e) => GetValueField().SetDoubleValue(e);

    internal bool IsUnknown() => subscriptionManager.IsUnknown();

    internal void SetUnknown(bool e) => subscriptionManager.SetUnknown(e);

    /// <summary>
    /// Lock-free add: the handler is combined with the current delegate and published with
    /// CompareExchange. If another thread changed the field in between, the loop retries with the
    /// value it found. The other add and remove methods use the same loop.
    /// </summary>
    public void AddValueWritten(System.EventHandler e)
    {
        var d = valueWritten;
        while (true)
        {
            var a = d;
            var combined = (System.EventHandler)Delegate.Combine(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref valueWritten, combined, a);
            if ((object)d == a)
                break;
        }
    }

    /// <summary>
    /// Delegate.Remove drops the last matching occurrence; removing a handler that is not present
    /// leaves the delegate unchanged.
    /// </summary>
    public void RemoveValueWritten(System.EventHandler e)
    {
        var d = valueWritten;
        while (true)
        {
            var a = d;
            var removed = (System.EventHandler)Delegate.Remove(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref valueWritten, removed, a);
            if ((object)d == a)
                break;
        }
    }

    public void AddStateChanged(System.EventHandler e)
    {
        var d = stateChanged;
        while (true)
        {
            var a = d;
            var combined = (System.EventHandler)Delegate.Combine(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref stateChanged, combined, a);
            if ((object)d == a)
                break;
        }
    }

    public void RemoveStateChanged(System.EventHandler e)
    {
        var d = stateChanged;
        while (true)
        {
            var a = d;
            var removed = (System.EventHandler)Delegate.Remove(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref stateChanged, removed, a);
            if ((object)d == a)
                break;
        }
    }

    /// <summary>
    /// Base settings are applied first, then the same settings are passed to the manager.
    /// </summary>
    public override void SetSettings(IProjectSettings e)
    {
        base.SetSettings(e);
        subscriptionManager.SetSettings(e);
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation e)
    {
        return base.BuildClientDictionary(e);
    }

    public bool IsSubscribedTo(GuidPairKey e) => subscriptionManager.IsSubscribedTo(e);

    public IList<TimedKey> GetRegistrations(string e) => subscriptionManager.GetRegistrations(e);

    public void AddRegistration(string e, TimedKey key) => subscriptionManager.AddRegistration(e, key);

    public string GetDataPointName(GuidPairKey e) => subscriptionManager.GetDataPointName(e);

    public bool HasDefaultRegistrations() => subscriptionManager.HasDefaultRegistrations();

    public bool HasProject(Guid e) => subscriptionManager.HasProject(e);

    public bool HasProjectItem(Guid e, string item) => subscriptionManager.HasProjectItem(e, item);

    public void CollectActiveIds(HashSet<Guid> e) => subscriptionManager.CollectActiveIds(e);

    /// <summary>
    /// Virtual so that subclasses can add their own keys before delegating to the manager.
    /// </summary>
    public virtual void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> e) => subscriptionManager.CollectSubscriptions(e);

    /// <summary>
    /// Invokes subscribers with this view as sender rather than the sender passed in, so values
    /// raised by the manager appear to come from this view. RaiseStateChanged, by contrast, keeps
    /// the given sender.
    /// </summary>
    internal virtual void RaiseValueWritten(object e, System.EventArgs args)
    {
        valueWritten(this, args);
    }

    internal virtual void RaiseStateChanged(object e, System.EventArgs args)
    {
        stateChanged(e, args);
    }

    public virtual void SaveAll() => subscriptionManager.SaveAll();

    /// <summary>
    /// True only for DoubleValue entries whose key's second id passes HasProject, or, when there
    /// are no default registrations, passes HasProjectItem for the given item. For example, a
    /// DoubleValue whose id HasProject rejects is reported only if HasDefaultRegistrations is false
    /// and HasProjectItem accepts the id and item.
    /// </summary>
    public virtual bool ShouldNotify(EntryEventArgs e, string item)
    {
        bool notify = false;
        if (e.GetItemEntry().GetValue() is DoubleValue)
        {
            if (HasProject(e.GetItemEntry().GetKey().GetSecondId()))
            {
                notify = true;
            }
            else if (!HasDefaultRegistrations() && HasProjectItem(e.GetItemEntry().GetKey().GetSecondId(), item))
            {
                notify = true;
            }
        }
        return notify;
    }

    /// <summary>
    /// The empty override means paired values are ignored by this view and by subclasses that do
    /// not override it again.
    /// </summary>
    internal override void SetPairedValue(double e)
    {
    }

    public void SendValue(string e, object value) => subscriptionManager.SendValue(e, value);

    internal override bool HandleActivate(bool e)
    {
        if (base.HandleActivate(e))
        {
            return true;
        }
        return false;
    }

    public void AddLayoutChanged(System.EventHandler e)
    {
        var d = layoutChanged;
        while (true)
        {
            var a = d;
            var combined = (System.EventHandler)Delegate.Combine(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref layoutChanged, combined, a);
            if ((object)d == a)
                break;
        }
    }

    public void RemoveLayoutChanged(System.EventHandler e)
    {
        var d = layoutChanged;
        while (true)
        {
            var a = d;
            var removed = (System.EventHandler)Delegate.Remove(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref layoutChanged, removed, a);
            if ((object)d == a)
                break;
        }
    }

    public abstract void NotifyItemChanged(object p0, EntryEventArgs p1);

    public void UpdateDataPoint(GuidPairKey e, string first, string second, string third)
    {
        subscriptionManager.UpdateDataPoint(e, first, second, third);
    }

    public void LinkDataPoints(GuidPairKey e, string name, GuidPairKey other)
    {
        subscriptionManager.LinkDataPoints(e, name, other);
    }
}
