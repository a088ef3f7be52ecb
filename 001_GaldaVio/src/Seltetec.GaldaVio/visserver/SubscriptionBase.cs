using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal abstract class SubscriptionBase : ViewBase, IProjectController
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SubscriptionBase));

    private DataField defaultSetting;

    private System.EventHandler itemChanged;

    internal SubscriptionManager subscriptionManager = new SubscriptionManager();

    internal IDictionary<GuidPairKey, EntryEventArgs> pendingItems = new Dictionary<GuidPairKey, EntryEventArgs>();

    private System.EventHandler projectLoaded = new System.EventHandler((e, @as) => { });

    private System.EventHandler projectSaved = new System.EventHandler((e, @as) => { });

    public SubscriptionBase()
    {
        SetDefaultSetting(new DataField(ResourceStringTable.GetString(-386590072), new DoubleValue(0d), false));
        AddItem(GetDefaultSetting());
        SetReady(true);
        subscriptionManager.AttachTo(this);
        subscriptionManager.AddProjectLoaded(new System.EventHandler(RaiseInvalidated));
        cri(ResourceStringTable.GetString(-386594058));
    }

    internal DataField GetDefaultSetting()
    {
        return defaultSetting;
    }

    private void SetDefaultSetting(DataField e)
    {
        defaultSetting = e;
    }

    internal double GetSettingValue() => GetDefaultSetting().GetDoubleValue();

    internal void SetSettingValue(double e) => GetDefaultSetting().SetDoubleValue(e);

    internal bool IsReady() => subscriptionManager.IsDirty();

    internal void SetReady(bool e) => subscriptionManager.SetDirty(e);

    [System.Runtime.CompilerServices.SpecialName]
    public void AddProjectLoaded(System.EventHandler e)
    {
        var d = projectLoaded;
        while (true)
        {
            var a = d;
            var combined = (System.EventHandler)Delegate.Combine(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref projectLoaded, combined, a);
            if ((object)d == a)
                break;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void RemoveProjectLoaded(System.EventHandler e)
    {
        var d = projectLoaded;
        while (true)
        {
            var a = d;
            var removed = (System.EventHandler)Delegate.Remove(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref projectLoaded, removed, a);
            if ((object)d == a)
                break;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void AddProjectSaved(System.EventHandler e)
    {
        var d = projectSaved;
        while (true)
        {
            var a = d;
            var combined = (System.EventHandler)Delegate.Combine(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref projectSaved, combined, a);
            if ((object)d == a)
                break;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void RemoveProjectSaved(System.EventHandler e)
    {
        var d = projectSaved;
        while (true)
        {
            var a = d;
            var removed = (System.EventHandler)Delegate.Remove(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref projectSaved, removed, a);
            if ((object)d == a)
                break;
        }
    }

    public override void SetSettings(IProjectSettings e)
    {
        base.SetSettings(e);
        subscriptionManager.SetSettings(e);
    }

    internal override IDictionary<string, object> BuildDomOperationParameters(ClientDomOperation e)
    {
        return base.BuildDomOperationParameters(e);
    }

    public bool __nd7fe7f45adfd1b5b9dd192b0(GuidPairKey e) => subscriptionManager.__nd7fe7f45adfd1b5b9dd192b0(e);

    public IList<TimedKey> __n75f4ebad4109130b322d464a(string e) => subscriptionManager.__n75f4ebad4109130b322d464a(e);

    public void PostDiagnostic(string e, TimedKey key) => subscriptionManager.PostDiagnostic(e, key);

    public string GetDataPointName(GuidPairKey e) => subscriptionManager.GetDataPointName(e);

    public bool __n63afff322faa32511fb9a43e() => subscriptionManager.__n63afff322faa32511fb9a43e();

    public bool HasProject(Guid e) => subscriptionManager.HasProject(e);

    public bool HasProjectItem(Guid e, string item) => subscriptionManager.HasProjectItem(e, item);

    public void SetActiveProjects(HashSet<Guid> e) => subscriptionManager.SetActiveProjects(e);

    public virtual void SetProjectLinks(IDictionary<Guid, HashSet<GuidPairKey>> e) => subscriptionManager.SetProjectLinks(e);

    internal virtual void RaiseInvalidated(object e, System.EventArgs args)
    {
        projectLoaded(this, args);
    }

    internal virtual void RaiseRefreshed(object e, System.EventArgs args)
    {
        projectSaved(e, args);
    }

    public virtual void SaveAll() => subscriptionManager.SaveAll();

    public virtual bool ShouldNotify(EntryEventArgs e, string item)
    {
        bool notify = false;
        if (e.GetItemEntry().GetValue() is DoubleValue)
        {
            if (HasProject(e.GetItemEntry().GetKey().GetSecondId()))
            {
                notify = true;
            }
            else if (!__n63afff322faa32511fb9a43e() && HasProjectItem(e.GetItemEntry().GetKey().GetSecondId(), item))
            {
                notify = true;
            }
        }
        return notify;
    }

    internal virtual void OnValueChanged(double e)
    {
    }

    public void SetProperty(string e, object value) => subscriptionManager.SetProperty(e, value);

    internal override bool SetActive(bool e)
    {
        if (base.SetActive(e))
        {
            return true;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void AddItemChanged(System.EventHandler e)
    {
        var d = itemChanged;
        while (true)
        {
            var a = d;
            var combined = (System.EventHandler)Delegate.Combine(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref itemChanged, combined, a);
            if ((object)d == a)
                break;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void RemoveItemChanged(System.EventHandler e)
    {
        var d = itemChanged;
        while (true)
        {
            var a = d;
            var removed = (System.EventHandler)Delegate.Remove(a, e);
            d = System.Threading.Interlocked.CompareExchange(ref itemChanged, removed, a);
            if ((object)d == a)
                break;
        }
    }

    public abstract void NotifyItemChanged(object p0, EntryEventArgs p1);

    public void UpdateDataPoint(GuidPairKey e, string first, string second, string third)
    {
    }

    public void LinkDataPoints(GuidPairKey e, string name, GuidPairKey other)
    {
    }
}
