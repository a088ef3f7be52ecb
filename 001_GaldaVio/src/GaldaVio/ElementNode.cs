using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GaldaVio.Dom.Dynamic;

/// <summary>
/// An element of a page: it has an id (its caption), a place and a size, three display groups (list, layer
/// and slot group) and the display states of its parts (its ConfigResolver). The document routes the client's
/// messages to it (Accepts, ResolveFlag, ToggleFlag, CheckFlag, ConfirmFlag), asks it for its client state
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
        SetListGroup(new TextStyle(ResourceStringTable.GetString(-386573988)));
        AddItem(GetListGroup());
        SetLayerGroup(new ThemeOptions(ResourceStringTable.GetString(-386579761)));
        AddItem(GetLayerGroup());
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

    internal TextStyle GetListGroup()
    {
        return styleGroup;
    }

    internal void SetListGroup(TextStyle value)
    {
        styleGroup = value;
    }

    internal ThemeOptions GetLayerGroup()
    {
        return themeGroup;
    }

    internal void SetLayerGroup(ThemeOptions value)
    {
        themeGroup = value;
    }

    internal ReportSettings GetSlotGroup()
    {
        return reportGroup;
    }

    internal ConfigResolver GetDataStore()
    {
        return dataStore;
    }

    #region Place and size
    internal DataField NumericSlot1() { return numericSlots[0]; }
    internal DataField NumericSlot2() { return numericSlots[1]; }
    internal DataField NumericSlot3() { return numericSlots[2]; }
    internal DataField NumericSlot4() { return numericSlots[3]; }
    internal DataField NumericSlot5() { return numericSlots[4]; }
    internal DataField NumericSlot6() { return numericSlots[5]; }
    internal DataField NumericSlot7() { return numericSlots[6]; }
    internal DataField NumericSlot8() { return numericSlots[7]; }
    internal DataField NumericSlot9() { return numericSlots[8]; }
    internal DataField NumericSlot10() { return numericSlots[9]; }
    internal DataField NumericSlot11() { return numericSlots[10]; }
    internal DataField NumericSlot12() { return numericSlots[11]; }

    internal int GetNumericValue2()
    {
        return NumericSlot2().GetIntValue();
    }

    internal void SetNumericValue1(int value)
    {
        NumericSlot1().SetIntValue(value);
    }

    internal void SetNumericValue2(int value)
    {
        NumericSlot2().SetIntValue(value);
    }

    internal void SetNumericValue13(int value)
    {
        numericSlots[12].SetIntValue(value);
    }

    internal void SetNumericValue14(int value)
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
    internal void ResolveNodeReference(DomOperationDefaults node)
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
        SubscribeSlotChanges(GetListGroup());
        SubscribeSlotChanges(GetLayerGroup());
        SubscribeSlotChanges(GetSlotGroup());
    }

    public override void SetSettings(IProjectSettings settings)
    {
        base.SetSettings(settings);
        GetDataStore().SetSettings(settings);
        GetListGroup().SetSettings(settings);
        GetLayerGroup().SetSettings(settings);
        GetSlotGroup().SetSettings(settings);
    }

    /// <summary>
    /// A client message for this element; true when the element handled it.
    /// </summary>
    internal virtual bool Accepts(object sender, ValueChangeArgs args)
    {
        return false;
    }

    internal virtual bool ResolveFlag(bool value)
    {
        return false;
    }

    internal virtual bool ToggleFlag(bool value)
    {
        return false;
    }

    internal virtual bool CheckFlag(bool value)
    {
        return false;
    }

    internal virtual bool ConfirmFlag(bool value)
    {
        return false;
    }

    /// <summary>
    /// The state message may carry a second flag: whether the element is locked for the user.
    /// </summary>
    internal virtual void ValidateFlagPair(bool value, bool locked)
    {
    }

    /// <summary>
    /// Adds the element's client state to the operation (one entry per element, with its parent's id) and
    /// returns it; subclasses add their type and their display parts to it.
    /// </summary>
    internal virtual IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add(ResourceStringTable.GetString(-386575970), GetCaption());
        if (GetParent() is ContainerNode)
        {
            dictionary.Add(ResourceStringTable.GetString(-386500714), (GetParent() as ContainerNode).GetCaption());
        }
        foreach (DataField slot in numericSlots)
        {
            dictionary.Add(slot.GetName(), slot.GetIntValue());
        }
        IList<IDictionary<string, object>> children = new List<IDictionary<string, object>>();
        children.Add(CreateNodeDictionary(GetListGroup()));
        children.Add(CreateNodeDictionary(GetLayerGroup()));
        children.Add(CreateNodeDictionary(GetSlotGroup()));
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
    internal virtual void ResolveAll()
    {
        ResolveNodeReference(GetListGroup());
        ResolveNodeReference(GetLayerGroup());
        ResolveNodeReference(GetSlotGroup());
    }

    internal virtual void ApplyDoubleToAll(string name, double value)
    {
        ApplyDoubleValue(GetListGroup(), name, value);
        ApplyDoubleValue(GetLayerGroup(), name, value);
        ApplyDoubleValue(GetSlotGroup(), name, value);
    }

    internal virtual void ApplyStringToAll(string name, string value)
    {
        ApplyStringValue(GetListGroup(), name, value);
        ApplyStringValue(GetLayerGroup(), name, value);
        ApplyStringValue(GetSlotGroup(), name, value);
    }

    internal virtual void ApplyDateToAll(string name, DateTime value)
    {
        ApplyDateValue(GetListGroup(), name, value);
        ApplyDateValue(GetLayerGroup(), name, value);
        ApplyDateValue(GetSlotGroup(), name, value);
    }

    internal virtual void ApplyPointToAll(double value, double minimum, double maximum)
    {
        ApplyPointValue(GetListGroup(), value, minimum, maximum);
        ApplyPointValue(GetLayerGroup(), value, minimum, maximum);
        ApplyPointValue(GetSlotGroup(), value, minimum, maximum);
    }

    internal virtual void AcceptVisitor(IDeviceCommandSink sink, int depth)
    {
        sink.VisitElement(this, true, depth);
    }
    #endregion
}
