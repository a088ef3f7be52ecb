using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;
using log4net;

internal abstract class FormSectionBase : ViewBase
{
    private DataField titleItem;
    private ViewSettings2 detailsGroup;
    private ViewSettings2 valueGroup;
    private TextStyle notesItem;
    private ThemeOptions footerItem;
    internal string itemType;
    internal bool isCompact;

    internal FormSectionBase() : this(false)
    {
        SetTemplateName(ResourceStringTable.GetString(-386594066));
    }

    internal FormSectionBase(bool compact)
    {
        itemType = ResourceStringTable.GetString(-386594635);
        isCompact = compact;
        SetTitleItem(new DataField(ResourceStringTable.GetString(-386578814), new StringValue(ResourceStringTable.GetString(-386594653))));
        AddItem(GetTitleItem());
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
        SetTemplateName(ResourceStringTable.GetString(-386594066));
    }
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormSectionBase));
    internal DataField GetTitleItem()
    {
        return titleItem;
    }

    private void SetTitleItem(DataField value)
    {
        titleItem = value;
    }
    internal ViewSettings2 GetDetailsGroup()
    {
        return detailsGroup;
    }

    private void SetDetailsGroup(ViewSettings2 value)
    {
        detailsGroup = value;
    }
    internal ViewSettings2 GetValueGroup()
    {
        return valueGroup;
    }

    private void SetValueGroup(ViewSettings2 value)
    {
        valueGroup = value;
    }
    internal TextStyle GetNotesItem()
    {
        return notesItem;
    }

    private void SetNotesItem(TextStyle value)
    {
        notesItem = value;
    }
    internal ThemeOptions GetFooterItem()
    {
        return footerItem;
    }

    private void SetFooterItem(ThemeOptions value)
    {
        footerItem = value;
    }
    internal string GetTitleText()
    {
        return GetTitleItem().GetStringValue();
    }

    internal void SetTitleText(string value)
    {
        GetTitleItem().SetStringValue(value);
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
        GetTitleItem().SetStringValue(GetDataStore().GetTitle());
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> result = base.BuildClientDictionary(operation);
        result.Add(ResourceStringTable.GetString(-386565165), itemType);
        string language = GetDataStore().GetLanguage();
        if (!string.IsNullOrEmpty(language))
        {
            result.Add(ResourceStringTable.GetString(-386566569), language);
        }
        else
        {
            result.Add(ResourceStringTable.GetString(-386566569), ResourceStringTable.GetString(-386579360));
        }

        result.Add(ResourceStringTable.GetString(-386578814), GetTitleItem().GetStringValue());
        IList<IDictionary<string, object>> children = result[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>;
        children.Add(ElementNode.CreateNodeDictionary(GetDetailsGroup()));
        if (!isCompact)
        {
            children.Add(ElementNode.CreateNodeDictionary(GetValueGroup()));
            children.Add(ElementNode.CreateNodeDictionary(GetNotesItem()));
        }

        children.Add(ElementNode.CreateNodeDictionary(GetFooterItem()));
        return result;
    }

    internal override void OnChangedAfterBase(object sender, EventArgs args)
    {
        base.OnChangedAfterBase(sender, args);
        Reset();
    }

    internal override void Reset()
    {
        GetTitleItem().SetStringValue(GetDataStore().GetTitle());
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

    internal override void ApplyPointToAll(double x, double y, double z)
    {
        base.ApplyPointToAll(x, y, z);
        ApplyPointValue(GetDetailsGroup(), x, y, z);
        if (!isCompact)
        {
            ApplyPointValue(GetValueGroup(), x, y, z);
            ApplyPointValue(GetNotesItem(), x, y, z);
        }

        ApplyPointValue(GetFooterItem(), x, y, z);
    }
}
