using System;
using System.Collections.Generic;

using log4net;

using GaldaVio.Dom.Dynamic;

/// <summary>
/// A panel element whose text is taken from the project data and can be changed by the user.
/// </summary>
internal sealed class DynamicPanel2 : ElementNode, IProjectController
{
    /// <summary>
    /// A logger for logging.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(DynamicPanel2));

    /// <summary>
    /// The view settings of the panel.
    /// </summary>
    private ViewSettings2 viewSettings;

    /// <summary>
    /// The field holding the current text.
    /// </summary>
    private DataField valueField;

    /// <summary>
    /// Raised when a project was loaded.
    /// </summary>
    private event EventHandler valueWritten;

    /// <summary>
    /// Raised when a project was saved.
    /// </summary>
    private event EventHandler stateChanged;

    /// <summary>
    /// Raised when an item changed.
    /// </summary>
    private event EventHandler layoutChanged;

    /// <summary>
    /// The subscription manager that handles the project access.
    /// </summary>
    internal SubscriptionManager subscriptionManager = new SubscriptionManager();

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DynamicPanel2()
    {
        SetViewSettings(new ViewSettings2(ResourceStringTable.GetString(-386576855)));
        AddItem(GetViewSettings());
        SetValueField(new DataField(ResourceStringTable.GetString(-386590072), new StringValue()));
        AddItem(GetValueField());
        SetUnknown(true);
        subscriptionManager.AddValueWritten(RaiseValueWritten);
    }

    /// <summary>
    /// Getter for the view settings.
    /// </summary>
    /// <returns>The view settings.</returns>
    internal ViewSettings2 GetViewSettings()
    {
        return viewSettings;
    }

    /// <summary>
    /// Setter for the view settings.
    /// </summary>
    /// <param name="value">The new view settings.</param>
    private void SetViewSettings(ViewSettings2 value)
    {
        viewSettings = value;
    }

    /// <summary>
    /// Getter for the data field.
    /// </summary>
    /// <returns>The data field.</returns>
    internal DataField GetValueField()
    {
        return valueField;
    }

    /// <summary>
    /// Setter for the data field.
    /// </summary>
    /// <param name="value">The new data field.</param>
    private void SetValueField(DataField value)
    {
        valueField = value;
    }

    /// <summary>
    /// Gets the compact state.
    /// </summary>
    internal bool IsUnknown()
    {
        return subscriptionManager.IsUnknown();
    }

    /// <summary>
    /// Sets the compact state.
    /// </summary>
    internal void SetUnknown(bool value)
    {
        subscriptionManager.SetUnknown(value);
    }

    internal override void Initialize()
    {
        base.Initialize();
        SubscribeSlotChanges(GetViewSettings());
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        Reset();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386594441));
        (dictionary[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>).Add(ElementNode.CreateNodeDictionary(GetViewSettings()));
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

    /// <summary>
    /// Checks whether a text may be taken over.
    /// </summary>
    private bool IsValidValue(string value)
    {
        return true;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        if (!(args is LabelHost))
        {
            return true;
        }
        string text = (args as LabelHost).LabelText();
        if (IsValidValue(text))
        {
            SetProperty(ResourceStringTable.GetString(-386589559), text);
            GetValueField().SetStringValue(text);
        }
        return true;
    }

    public void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        StringValue value = args.GetItemEntry().GetValue() as StringValue;
        if (value != null)
        {
            SetUnknown(false);
            GetValueField().SetStringValue(value.GetValue());
            Reset();
        }
    }

    internal override void Reset()
    {
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        ApplyStringToAll(ResourceStringTable.GetString(-386590647), GetValueField().GetStringValue());
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        ApplyDefaults(GetViewSettings());
    }

    internal override void ApplyStringToAll(string name, string value)
    {
        base.ApplyStringToAll(name, value);
        ApplyStringValue(GetViewSettings(), name, value);
    }

    public void AddValueWritten(EventHandler handler)
    {
        valueWritten += handler;
    }

    public void RemoveValueWritten(EventHandler handler)
    {
        valueWritten -= handler;
    }

    public bool IsSubscribedTo(GuidPairKey key)
    {
        return subscriptionManager.IsSubscribedTo(key);
    }

    public void AddRegistration(string message, TimedKey key)
    {
        subscriptionManager.AddRegistration(message, key);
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

    public bool HasProjectItem(Guid projectId, string name)
    {
        return subscriptionManager.HasProjectItem(projectId, name);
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
        subscriptionManager.SendValue(name, value);
    }

    /// <summary>
    /// Forwards the project loaded notification to the own subscribers.
    /// </summary>
    public void RaiseValueWritten(object sender, EventArgs e)
    {
        valueWritten?.Invoke(sender, e);
    }

    public void AddStateChanged(EventHandler handler)
    {
        stateChanged += handler;
    }

    public void RemoveStateChanged(EventHandler handler)
    {
        stateChanged -= handler;
    }

    public void AddLayoutChanged(EventHandler handler)
    {
        layoutChanged += handler;
    }

    public void RemoveLayoutChanged(EventHandler handler)
    {
        layoutChanged -= handler;
    }
}
