using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GaldaVio.Dom.Dynamic;

/// <summary>
/// An element of a page: it has an id, a place and a size, three display groups (style, theme
/// and report group) and the display states of its parts (its ConfigResolver). The document routes the client's
/// messages to it (Accepts, HandleActivate, HandleIncrease, HandleReset, HandleConfirm), asks it for its client state
/// (BuildClientDictionary) and records every change of a subscribed display field (the dispatch event).
/// </summary>
internal abstract class ElementNode : LifecycleNode
{
    internal delegate void ItemChangedHandler(ElementNode element, DataField field);

    private IEventSource parent;
    private DataField[] numericSlots = new DataField[14];
    private TextStyle styleGroup;
    private ThemeOptions themeGroup;
    private ReportSettings reportGroup;
    private ConfigResolver dataStore;
    private EventHandler refreshed = delegate { };
    private ItemChangedHandler dispatch = delegate { };

    protected ElementNode()
    {
        for (int i = 0; i < numericSlots.Length; i++)
        {
            numericSlots[i] = new DataField(ResourceStringTable.GetString(-386500700 - i), new IntValue(0));
            AddItem(numericSlots[i]);
        }
        SetStyleGroup(new TextStyle(ResourceStringTable.GetString(-386573988)));
        AddItem(GetStyleGroup());
        SetThemeGroup(new ThemeOptions(ResourceStringTable.GetString(-386579761)));
        AddItem(GetThemeGroup());
        reportGroup = new ReportSettings(ResourceStringTable.GetString(-386579932));
        AddItem(reportGroup);
        dataStore = new ConfigResolver();
        dataStore.SetName(ResourceStringTable.GetString(-386580298));
        AddItem(dataStore);
    }

    internal IEventSource GetParent()
    {
        return parent;
    }

    internal void SetParent(IEventSource value)
    {
        parent = value;
    }

    internal TextStyle GetStyleGroup()
    {
        return styleGroup;
    }

    internal void SetStyleGroup(TextStyle value)
    {
        styleGroup = value;
    }

    internal ThemeOptions GetThemeGroup()
    {
        return themeGroup;
    }

    internal void SetThemeGroup(ThemeOptions value)
    {
        themeGroup = value;
    }

    internal ReportSettings GetReportGroup()
    {
        return reportGroup;
    }

    internal ConfigResolver GetDataStore()
    {
        return dataStore;
    }

    #region Place and size
    internal DataField GetXField() { return numericSlots[0]; }
    internal DataField GetYField() { return numericSlots[1]; }
    internal DataField GetWidthField() { return numericSlots[2]; }
    internal DataField GetHeightField() { return numericSlots[3]; }
    internal DataField GetLeftMarginField() { return numericSlots[4]; }
    internal DataField GetTopMarginField() { return numericSlots[5]; }
    internal DataField GetLeftPaddingField() { return numericSlots[6]; }
    internal DataField GetTopPaddingField() { return numericSlots[7]; }
    internal DataField GetRightMarginField() { return numericSlots[8]; }
    internal DataField GetBottomMarginField() { return numericSlots[9]; }
    internal DataField GetRightPaddingField() { return numericSlots[10]; }
    internal DataField GetBottomPaddingField() { return numericSlots[11]; }

    internal int GetY()
    {
        return GetYField().GetIntValue();
    }

    internal void SetX(int value)
    {
        GetXField().SetIntValue(value);
    }

    internal void SetY(int value)
    {
        GetYField().SetIntValue(value);
    }

    internal void SetHorizontalAnchor(int value)
    {
        numericSlots[12].SetIntValue(value);
    }

    internal void SetVerticalAnchor(int value)
    {
        numericSlots[13].SetIntValue(value);
    }
    #endregion

    #region Events
    internal void AddRefreshedHandler(EventHandler handler)
    {
        refreshed += handler;
    }

    internal void RemoveRefreshedHandler(EventHandler handler)
    {
        refreshed -= handler;
    }

    internal void AddDispatchHandler(ItemChangedHandler handler)
    {
        dispatch += handler;
    }

    internal void RemoveDispatchHandler(ItemChangedHandler handler)
    {
        dispatch -= handler;
    }

    internal void NotifyRefreshed(object sender, EventArgs args)
    {
        refreshed(this, args);
    }

    /// <summary>
    /// A subscribed display field changed: hands it on to the document's recorder.
    /// </summary>
    internal void HandleItemChanged(object sender, EventArgs args)
    {
        DataField field = sender as DataField;
        if (field != null)
        {
            dispatch(this, field);
        }
    }

    /// <summary>
    /// Makes every field of a display part report its changes through the dispatch event.
    /// </summary>
    internal void SubscribeSlotChanges(ItemCollection node)
    {
        foreach (DictionaryEntry entry in node)
        {
            DataField field = entry.Value as DataField;
            if (field is ItemCollection)
            {
                SubscribeSlotChanges(field as ItemCollection);
            }
            else if (field != null)
            {
                field.AddValueChangedHandler(new EventHandler(HandleItemChanged));
            }
        }
    }
    #endregion

    #region Display helpers
    /// <summary>
    /// Shows a display part in a named state with a number (a NumericTextField shows the number).
    /// </summary>
    internal void ApplyDoubleValue(DomOperationDefaults node, string state, double value)
    {
        MergeSettings(node, GetDataStore().FindSettings(node.GetName(), state, value, double.NaN, double.NaN));
        if (node is NumericTextField)
        {
            (node as NumericTextField).SetFormattedNumber(value);
        }
    }

    /// <summary>
    /// Shows a display part in a named state with a text (a view shows the text as its title).
    /// </summary>
    internal void ApplyStringValue(DomOperationDefaults node, string state, string value)
    {
        MergeSettings(node, GetDataStore().FindSettings(node.GetName(), state, double.NaN, double.NaN, double.NaN));
        if (node is ViewSettings2)
        {
            (node as ViewSettings2).AssignTitle(value);
        }
    }

    /// <summary>
    /// Shows a display part in a named state with a date (a date input shows the date).
    /// </summary>
    internal void ApplyDateValue(DomOperationDefaults node, string state, DateTime value)
    {
        MergeSettings(node, GetDataStore().FindSettings(node.GetName(), state, value.ToOADate(), double.NaN, double.NaN));
        if (node is DateTimeInput)
        {
            (node as DateTimeInput).SetDate(value);
        }
    }

    /// <summary>
    /// Shows a display part at a level within a range.
    /// </summary>
    internal void ApplyPointValue(DomOperationDefaults node, double value, double minimum, double maximum)
    {
        MergeSettings(node, GetDataStore().CreateSettings(node.GetName(), value, minimum, maximum));
        if (node is NumericTextField)
        {
            (node as NumericTextField).SetFormattedNumber(value);
        }
    }

    /// <summary>
    /// Shows a display part as "no value known yet": its default settings.
    /// </summary>
    internal void ApplyDefaults(DomOperationDefaults node)
    {
        MergeSettings(node, GetDataStore().FindDefaults(node.GetName()));
    }

    private void MergeSettings(DomOperationDefaults node, DomOperationDefaults settings)
    {
        if (settings != null && settings.GetType() == node.GetType())
        {
            node.MergeFrom(settings);
        }
    }

    /// <summary>
    /// The client's view of a display part: its fields by name, and its name under the id key.
    /// </summary>
    internal static IDictionary<string, object> CreateNodeDictionary(ItemCollection node)
    {
        IDictionary<string, object> dictionary = new Dictionary<string, object>();
        foreach (DictionaryEntry entry in node)
        {
            DataField field = entry.Value as DataField;
            if (field != null && !field.IsContainer())
            {
                dictionary[field.GetName()] = field.GetDisplayText();
            }
        }
        dictionary[ResourceStringTable.GetString(-386575970)] = node.GetName();
        return dictionary;
    }
    #endregion

    #region Slots
    internal override void Initialize()
    {
        base.Initialize();
        SubscribeSlotChanges(GetStyleGroup());
        SubscribeSlotChanges(GetThemeGroup());
        SubscribeSlotChanges(GetReportGroup());
    }

    public override void SetSettings(IProjectSettings settings)
    {
        base.SetSettings(settings);
        GetDataStore().SetSettings(settings);
        GetStyleGroup().SetSettings(settings);
        GetThemeGroup().SetSettings(settings);
        GetReportGroup().SetSettings(settings);
    }

    /// <summary>
    /// A client message for this element; true when the element handled it.
    /// </summary>
    internal virtual bool Accepts(object sender, ValueChangeArgs args)
    {
        return false;
    }

    internal virtual bool HandleActivate(bool value)
    {
        return false;
    }

    internal virtual bool HandleIncrease(bool value)
    {
        return false;
    }

    internal virtual bool HandleReset(bool value)
    {
        return false;
    }

    internal virtual bool HandleConfirm(bool value)
    {
        return false;
    }

    /// <summary>
    /// The state message may carry a second flag: whether the element is locked for the user.
    /// </summary>
    internal virtual void SetLocked(bool value, bool locked)
    {
    }

    /// <summary>
    /// Adds the element's client state to the operation (one entry per element, with its parent's id) and
    /// returns it; subclasses add their type and their display parts to it.
    /// </summary>
    internal virtual IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add(ResourceStringTable.GetString(-386575970), GetId());
        if (GetParent() is ContainerNode)
        {
            dictionary.Add(ResourceStringTable.GetString(-386500714), (GetParent() as ContainerNode).GetId());
        }
        foreach (DataField slot in numericSlots)
        {
            dictionary.Add(slot.GetName(), slot.GetIntValue());
        }
        IList<IDictionary<string, object>> children = new List<IDictionary<string, object>>();
        children.Add(CreateNodeDictionary(GetStyleGroup()));
        children.Add(CreateNodeDictionary(GetThemeGroup()));
        children.Add(CreateNodeDictionary(GetReportGroup()));
        dictionary.Add(ResourceStringTable.GetString(-386566281), children);
        operation.Data.Add(dictionary);
        return dictionary;
    }

    /// <summary>
    /// Shows the current state again.
    /// </summary>
    internal virtual void Reset()
    {
    }

    /// <summary>
    /// Shows every display part as "no value known yet".
    /// </summary>
    internal virtual void ApplyDefaultsToAll()
    {
        ApplyDefaults(GetStyleGroup());
        ApplyDefaults(GetThemeGroup());
        ApplyDefaults(GetReportGroup());
    }

    internal virtual void ApplyDoubleToAll(string name, double value)
    {
        ApplyDoubleValue(GetStyleGroup(), name, value);
        ApplyDoubleValue(GetThemeGroup(), name, value);
        ApplyDoubleValue(GetReportGroup(), name, value);
    }

    internal virtual void ApplyStringToAll(string name, string value)
    {
        ApplyStringValue(GetStyleGroup(), name, value);
        ApplyStringValue(GetThemeGroup(), name, value);
        ApplyStringValue(GetReportGroup(), name, value);
    }

    internal virtual void ApplyDateToAll(string name, DateTime value)
    {
        ApplyDateValue(GetStyleGroup(), name, value);
        ApplyDateValue(GetThemeGroup(), name, value);
        ApplyDateValue(GetReportGroup(), name, value);
    }

    internal virtual void ApplyPointToAll(double value, double minimum, double maximum)
    {
        ApplyPointValue(GetStyleGroup(), value, minimum, maximum);
        ApplyPointValue(GetThemeGroup(), value, minimum, maximum);
        ApplyPointValue(GetReportGroup(), value, minimum, maximum);
    }

    internal virtual void AcceptVisitor(IDeviceCommandSink sink, int depth)
    {
        sink.VisitElement(this, true, depth);
    }
    #endregion
}
