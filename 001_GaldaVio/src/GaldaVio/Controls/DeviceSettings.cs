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
    internal string title;
    internal bool isCompact;
    private DataField descriptionField;

    public DeviceSettings()
    {
        title = ResourceStringTable.GetString(-386594635);
        isCompact = false;
        SetTitleField(new DataField(ResourceStringTable.GetString(-386578814), new StringValue(ResourceStringTable.GetString(-386594653))));
        AddItem(GetName());
        SetDetailsGroup(new ViewSettings2(ResourceStringTable.GetString(-386594604)));
        AddItem(GetFirstItem());
        if (!isCompact)
        {
            SetValueGroup(new NumericTextField(ResourceStringTable.GetString(-386576855)));
            AddItem(GetSecondItem());
            SetNotesItem(new TextStyle(ResourceStringTable.GetString(-386591581)));
            AddItem(GetThirdItem());
        }
        SetFooterItem(new ThemeOptions(ResourceStringTable.GetString(-386594624)));
        AddItem(GetLastItem());
        SetKind(ResourceStringTable.GetString(-386594610));
        SetDescriptionField(new DataField(ResourceStringTable.GetString(-386594583), new StringValue(string.Empty)));
        AddItem(GetDescription());
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(DeviceSettings));

    internal DataField GetName()
    {
        return titleField;
    }

    private void SetTitleField(DataField field)
    {
        titleField = field;
    }

    internal ViewSettings2 GetFirstItem()
    {
        return detailsGroup;
    }

    private void SetDetailsGroup(ViewSettings2 item)
    {
        detailsGroup = item;
    }

    internal ViewSettings2 GetSecondItem()
    {
        return valueGroup;
    }

    private void SetValueGroup(ViewSettings2 item)
    {
        valueGroup = item;
    }

    internal TextStyle GetThirdItem()
    {
        return notesItem;
    }

    private void SetNotesItem(TextStyle item)
    {
        notesItem = item;
    }

    internal ThemeOptions GetLastItem()
    {
        return footerItem;
    }

    private void SetFooterItem(ThemeOptions item)
    {
        footerItem = item;
    }

    internal string GetNameValue()
    {
        return GetName().GetStringValue();
    }

    internal void SetNameValue(string value)
    {
        GetName().SetStringValue(value);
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
        GetFirstItem().FindItem(ResourceStringTable.GetString(-386578909)).SetStringValue(ResourceStringTable.GetString(-386594790));
        SubscribeSlotChanges(GetFirstItem());
        if (!isCompact)
        {
            GetSecondItem().FindItem(ResourceStringTable.GetString(-386578909)).SetStringValue(ResourceStringTable.GetString(-386594808));
            GetLastItem().FindItem(ResourceStringTable.GetString(-386578596)).SetStringValue(ResourceStringTable.GetString(-386594767));
            GetLastItem().FindItem(ResourceStringTable.GetString(-386567100)).SetIntValue(0);
            SubscribeSlotChanges(GetSecondItem());
            SubscribeSlotChanges(GetThirdItem());
        }
        SubscribeSlotChanges(GetLastItem());
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        GetName().SetStringValue(GetDataStore().GetTitle());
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
            parameters.Add(ResourceStringTable.GetString(-386578814), GetName().GetStringValue());
        }
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386594583)))
        {
            parameters.Add(ResourceStringTable.GetString(-386594583), GetDescription().GetStringValue());
        }
        IList<IDictionary<string, object>> children = parameters[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>;
        children.Add(ElementNode.CreateNodeDictionary(GetFirstItem()));
        if (!isCompact)
        {
            children.Add(ElementNode.CreateNodeDictionary(GetSecondItem()));
            children.Add(ElementNode.CreateNodeDictionary(GetThirdItem()));
        }
        children.Add(ElementNode.CreateNodeDictionary(GetLastItem()));
        return parameters;
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        ApplyDefaults(GetFirstItem());
        if (!isCompact)
        {
            ApplyDefaults(GetSecondItem());
            ApplyDefaults(GetThirdItem());
        }
        ApplyDefaults(GetLastItem());
    }

    internal override void ApplyDoubleToAll(string name, double value)
    {
        base.ApplyDoubleToAll(name, value);
        ApplyDoubleValue(GetFirstItem(), name, value);
        if (!isCompact)
        {
            ApplyDoubleValue(GetSecondItem(), name, value);
            ApplyDoubleValue(GetThirdItem(), name, value);
        }
        ApplyDoubleValue(GetLastItem(), name, value);
    }

    internal override void ApplyPointToAll(double value, double minimum, double maximum)
    {
        base.ApplyPointToAll(value, minimum, maximum);
        ApplyPointValue(GetFirstItem(), value, minimum, maximum);
        if (!isCompact)
        {
            ApplyPointValue(GetSecondItem(), value, minimum, maximum);
            ApplyPointValue(GetThirdItem(), value, minimum, maximum);
        }
        ApplyPointValue(GetLastItem(), value, minimum, maximum);
    }
}
