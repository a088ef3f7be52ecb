using System.Collections.Generic;

using log4net;

using GaldaVio.Dom.Dynamic;

internal class DeviceSettings : ControlPanelModel, IProjectController
{
    private DataField titleField;
    private ViewSettings2 detailsGroup;
    private ViewSettings2 valueGroup;
    private TextStyle notesItem;
    private ThemeOptions footerItem;
    internal string itemType;
    internal bool isCompact;
    private DataField descriptionField;

    public DeviceSettings()
    {
        itemType = ResourceStringTable.GetString(-386594635);
        isCompact = false;
        SetTitleField(new DataField(ResourceStringTable.GetString(-386578814), new StringValue(ResourceStringTable.GetString(-386594653))));
        AddItem(GetTitle());
        SetDetailsGroup(new ViewSettings2(ResourceStringTable.GetString(-386594604)));
        AddItem(GetDetailsGroup());
        if (!isCompact)
        {
            SetValueGroup(new NumericTextField(ResourceStringTable.GetString(-386576855)));
            AddItem(GetValueGroup());
            SetNotesItem(new TextStyle(ResourceStringTable.GetString(-386591581)));
            AddItem(GetNotesItem());
        }
        SetFooterItem(new ThemeOptions(ResourceStringTable.GetString(-386594624)));
        AddItem(GetFooterItem());
        SetKind(ResourceStringTable.GetString(-386594610));
        SetDescriptionField(new DataField(ResourceStringTable.GetString(-386594583), new StringValue(string.Empty)));
        AddItem(GetDescription());
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(DeviceSettings));

    internal DataField GetTitle()
    {
        return titleField;
    }

    private void SetTitleField(DataField field)
    {
        titleField = field;
    }

    internal ViewSettings2 GetDetailsGroup()
    {
        return detailsGroup;
    }

    private void SetDetailsGroup(ViewSettings2 item)
    {
        detailsGroup = item;
    }

    internal ViewSettings2 GetValueGroup()
    {
        return valueGroup;
    }

    private void SetValueGroup(ViewSettings2 item)
    {
        valueGroup = item;
    }

    internal TextStyle GetNotesItem()
    {
        return notesItem;
    }

    private void SetNotesItem(TextStyle item)
    {
        notesItem = item;
    }

    internal ThemeOptions GetFooterItem()
    {
        return footerItem;
    }

    private void SetFooterItem(ThemeOptions item)
    {
        footerItem = item;
    }

    internal string GetTitleValue()
    {
        return GetTitle().GetStringValue();
    }

    internal void SetTitleValue(string value)
    {
        GetTitle().SetStringValue(value);
    }

    internal DataField GetDescription()
    {
        return descriptionField;
    }

    private void SetDescriptionField(DataField field)
    {
        descriptionField = field;
    }

    internal string GetDescriptionValue()
    {
        return GetDescription().GetStringValue();
    }

    internal void SetDescriptionValue(string value)
    {
        GetDescription().SetStringValue(value);
    }

    internal override void Initialize()
    {
        base.Initialize();
        GetDetailsGroup().FindItem(ResourceStringTable.GetString(-386578909)).SetStringValue(ResourceStringTable.GetString(-386594790));
        SubscribeSlotChanges(GetDetailsGroup());
        if (!isCompact)
        {
            GetValueGroup().FindItem(ResourceStringTable.GetString(-386578909)).SetStringValue(ResourceStringTable.GetString(-386594808));
            GetFooterItem().FindItem(ResourceStringTable.GetString(-386578596)).SetStringValue(ResourceStringTable.GetString(-386594767));
            GetFooterItem().FindItem(ResourceStringTable.GetString(-386567100)).SetIntValue(0);
            SubscribeSlotChanges(GetValueGroup());
            SubscribeSlotChanges(GetNotesItem());
        }
        SubscribeSlotChanges(GetFooterItem());
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        GetTitle().SetStringValue(GetDataStore().GetTitle());
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        if (args is PairedChannelHost)
        {
            PairedChannelHost host = args as PairedChannelHost;
            if (host.SecondaryText() == ResourceStringTable.GetString(-386578106))
            {
                SendValue(ResourceStringTable.GetString(-386576830), 1d);
                Reset();
                return true;
            }
            if (host.SecondaryText() == ResourceStringTable.GetString(-386578097))
            {
                SendValue(ResourceStringTable.GetString(-386576830), 0d);
                Reset();
                return true;
            }
            SendValue(ResourceStringTable.GetString(-386589559), host.PrimaryValue());
            Reset();
            return true;
        }
        return base.Accepts(sender, args);
    }

    internal override bool HandleActivate(bool active)
    {
        base.HandleActivate(active);
        if (GetChoices().GetCount() > 0)
        {
            RaiseRequest(this, new ContextEventArgs(GetChoices()));
        }
        return true;
    }

    internal bool IsHidden()
    {
        return false;
    }

    internal override void Reset()
    {
        base.Reset();
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        base.NotifyItemChanged(sender, args);
    }

    internal ConfigurationPanel CreateInfo()
    {
        return null;
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> parameters = base.BuildClientDictionary(operation);
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386565165)))
        {
            parameters.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386594753));
        }
        else
        {
            parameters[ResourceStringTable.GetString(-386565165)] = ResourceStringTable.GetString(-386594753);
        }
        string language = GetDataStore().GetLanguage();
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386566569)))
        {
            if (!string.IsNullOrEmpty(language))
            {
                parameters.Add(ResourceStringTable.GetString(-386566569), language);
            }
            else
            {
                parameters.Add(ResourceStringTable.GetString(-386566569), ResourceStringTable.GetString(-386579360));
            }
        }
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386578814)))
        {
            parameters.Add(ResourceStringTable.GetString(-386578814), GetTitle().GetStringValue());
        }
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386594583)))
        {
            parameters.Add(ResourceStringTable.GetString(-386594583), GetDescription().GetStringValue());
        }
        IList<IDictionary<string, object>> children = parameters[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>;
        children.Add(ElementNode.CreateNodeDictionary(GetDetailsGroup()));
        if (!isCompact)
        {
            children.Add(ElementNode.CreateNodeDictionary(GetValueGroup()));
            children.Add(ElementNode.CreateNodeDictionary(GetNotesItem()));
        }
        children.Add(ElementNode.CreateNodeDictionary(GetFooterItem()));
        return parameters;
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        ApplyDefaults(GetDetailsGroup());
        if (!isCompact)
        {
            ApplyDefaults(GetValueGroup());
            ApplyDefaults(GetNotesItem());
        }
        ApplyDefaults(GetFooterItem());
    }

    internal override void ApplyDoubleToAll(string name, double value)
    {
        base.ApplyDoubleToAll(name, value);
        ApplyDoubleValue(GetDetailsGroup(), name, value);
        if (!isCompact)
        {
            ApplyDoubleValue(GetValueGroup(), name, value);
            ApplyDoubleValue(GetNotesItem(), name, value);
        }
        ApplyDoubleValue(GetFooterItem(), name, value);
    }

    internal override void ApplyPointToAll(double value, double minimum, double maximum)
    {
        base.ApplyPointToAll(value, minimum, maximum);
        ApplyPointValue(GetDetailsGroup(), value, minimum, maximum);
        if (!isCompact)
        {
            ApplyPointValue(GetValueGroup(), value, minimum, maximum);
            ApplyPointValue(GetNotesItem(), value, minimum, maximum);
        }
        ApplyPointValue(GetFooterItem(), value, minimum, maximum);
    }
}
