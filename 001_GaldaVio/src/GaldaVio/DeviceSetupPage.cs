using System;
using System.Collections.Generic;
using System.Linq;

using GaldaVio.Dom.Dynamic;

using log4net;

/// <summary>
/// Device setup page; project links are held by a SubscriptionManager
/// </summary>
internal sealed class DeviceSetupPage : ViewBase, IProjectController
{
    private event EventHandler _projectLoaded;
    private DataField _modeValue;
    private DataField _brightnessValue;
    private DataField _enabledValue;
    private DataField _labelValue;
    private DomOperationDefaults _defaults;
    private event EventHandler _projectSaved;
    private event EventHandler _itemChanged;
    internal SubscriptionManager subscriptionManager = new SubscriptionManager();

    public DeviceSetupPage()
    {
        SetModeValue(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386565165), ModeChoices.GetInstance()));
        AddItem(GetModeValue());
        SetBrightnessValue(new DataField(ResourceStringTable.GetString(-386591107), new IntValue(0)));
        AddItem(GetBrightnessValue());
        SetEnabledValue(new DataField(ResourceStringTable.GetString(-386590822), new BooleanValue(true)));
        AddItem(GetEnabledValue());
        SetLabelValue(new DataField(ResourceStringTable.GetString(-386590835), new StringValue(ResourceStringTable.GetString(-386590810))));
        AddItem(GetLabelValue());
        subscriptionManager.SetUnknown(true);
        SetBrightness(0);
        SetPersistent(true);
        SetShared(false);
        showsTitle = false;
        SetKind(ResourceStringTable.GetString(-386590802));
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(DeviceSetupPage));

    public void AddValueWritten(EventHandler handler)
    {
        _projectLoaded += handler;
    }

    public void RemoveValueWritten(EventHandler handler)
    {
        _projectLoaded -= handler;
    }

    internal DataField GetModeValue()
    {
        return _modeValue;
    }

    private void SetModeValue(DataField field)
    {
        _modeValue = field;
    }

    internal DataField GetBrightnessValue()
    {
        return _brightnessValue;
    }

    private void SetBrightnessValue(DataField field)
    {
        _brightnessValue = field;
    }

    internal DataField GetEnabledValue()
    {
        return _enabledValue;
    }

    private void SetEnabledValue(DataField field)
    {
        _enabledValue = field;
    }

    internal DataField GetLabelValue()
    {
        return _labelValue;
    }

    private void SetLabelValue(DataField field)
    {
        _labelValue = field;
    }

    internal int GetMode()
    {
        return GetModeValue().GetIntValue();
    }

    internal void SetMode(int mode)
    {
        GetModeValue().SetIntValue(mode);
    }

    internal int GetBrightness()
    {
        return GetBrightnessValue().GetIntValue();
    }

    internal void SetBrightness(int brightness)
    {
        GetBrightnessValue().SetIntValue(brightness);
    }

    internal bool IsEnabled()
    {
        return GetEnabledValue().GetBoolValue();
    }

    internal void SetEnabled(bool enabled)
    {
        GetEnabledValue().SetBoolValue(enabled);
    }

    internal string GetLabel()
    {
        return GetLabelValue().GetStringValue();
    }

    internal void SetLabel(string label)
    {
        GetLabelValue().SetStringValue(label);
    }

    internal override void Initialize()
    {
        base.Initialize();
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        _defaults = GetDataStore().FindDefaults(GetStyleGroup().GetName());
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386590755));
        dictionary.Add(GetBrightnessValue().GetName(), GetBrightnessValue().GetDisplayText());
        dictionary.Add(GetEnabledValue().GetName(), GetEnabledValue().GetBoolValue());
        dictionary.Add(GetLabelValue().GetName(), GetLabelValue().GetDisplayText());
        IDictionary<string, object> status = (dictionary[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>)
            .FirstOrDefault(entry => entry[ResourceStringTable.GetString(-386575970)] as string == ResourceStringTable.GetString(-386573988));
        if (status != null && _defaults != null)
        {
            status.Add(ResourceStringTable.GetString(-386590771), _defaults.FindItem(ResourceStringTable.GetString(-386574725)).GetDisplayText());
            status.Add(ResourceStringTable.GetString(-386590749), _defaults.FindItem(ResourceStringTable.GetString(-386566835)).GetDisplayText());
            status.Add(ResourceStringTable.GetString(-386590953), _defaults.FindItem(ResourceStringTable.GetString(-386567100)).GetDisplayText());
        }
        return dictionary;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    public bool IsSubscribedTo(GuidPairKey key)
    {
        return subscriptionManager.IsSubscribedTo(key);
    }

    public IList<TimedKey> GetRegistrations(string name)
    {
        return subscriptionManager.GetRegistrations(name);
    }

    public void AddRegistration(string name, TimedKey key)
    {
        subscriptionManager.AddRegistration(name, key);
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

    public void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (GetMode() == 0)
        {
            TimedValueItem item = args.GetItemEntry();
            if (item.GetValue() is StringValue && HasProject(item.GetKey().GetSecondId()))
            {
                string text = (item.GetValue() as StringValue).GetValue();
                if (text.StartsWith(ResourceStringTable.GetString(-386564117)))
                {
                    GetStyleGroup().FindItem(ResourceStringTable.GetString(-386574725)).SetLabel(text);
                }
                else
                {
                    GetStyleGroup().FindItem(ResourceStringTable.GetString(-386574725)).SetDisplayText(text);
                }
                subscriptionManager.SetUnknown(false);
                Reset();
            }
        }
    }

    public void SaveAll()
    {
        subscriptionManager.SaveAll();
    }

    internal override void Reset()
    {
        if (subscriptionManager.IsUnknown() && GetMode() == 0)
        {
            ApplyDefaultsToAll();
            return;
        }
        if (GetMode() == 1)
        {
            ApplyDoubleToAll(ResourceStringTable.GetString(-386590964), 0d);
        }
    }

    public void SetProperty(string name, object value)
    {
    }

    public void AddStateChanged(EventHandler handler)
    {
        _projectSaved += handler;
    }

    public void RemoveStateChanged(EventHandler handler)
    {
        _projectSaved -= handler;
    }

    public void AddLayoutChanged(EventHandler handler)
    {
        _itemChanged += handler;
    }

    public void RemoveLayoutChanged(EventHandler handler)
    {
        _itemChanged -= handler;
    }

    /// <summary>
    /// Choices of the page mode
    /// </summary>
    internal sealed class ModeChoices : CodeNameMap
    {
        internal ModeChoices()
        {
            AddEntry(0, ResourceStringTable.GetString(-386591191));
            AddEntry(1, ResourceStringTable.GetString(-386591138));
            SetSelectedCode(new int?(0));
        }

        private static readonly ModeChoices instance = new ModeChoices();

        internal static ModeChoices GetInstance()
        {
            return instance;
        }
    }
}
