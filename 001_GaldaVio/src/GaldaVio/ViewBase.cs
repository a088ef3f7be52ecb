using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An element the user works with: it has a kind, a list of client operations (ChoiceSettings), a position,
/// the read-outs the inspector (RecordEditor) shows, and the events the document and the inspector listen to:
/// client operations (request), data requests to the session, "data changed" and "refresh" for the
/// inspector, and "source changed" when the position moves.
/// </summary>
internal abstract class ViewBase : ElementNode
{
    internal delegate void SourceEventHandler(ViewBase source, EventArgs e);

    private string kind = string.Empty;
    private string templateName = string.Empty;
    private bool persistent;
    private bool shared;
    private bool live;
    internal bool showsTitle = true;
    internal double position;
    internal double minPosition;
    internal double maxPosition;
    private ItemCollection choices;
    private DataField descriptionField;
    private DataField priorityField;
    private DataField enabledField;
    private DataField layerField;
    private DataField visibleField;
    private DataField indexField;
    private EventHandler request = delegate { };
    private EventHandler dataRequest = delegate { };
    private EventHandler dataChanged = delegate { };
    private EventHandler refresh = delegate { };
    private SourceEventHandler sourceChanged = delegate { };

    protected ViewBase()
    {
        choices = new ItemCollection(false);
        choices.SetName(ResourceStringTable.GetString(-386580196));
        AddItem(choices);
        descriptionField = new DataField(ResourceStringTable.GetString(-386593764), new StringValue());
        AddItem(descriptionField);
        priorityField = new DataField(ResourceStringTable.GetString(-386593744), new IntValue(0));
        AddItem(priorityField);
        enabledField = new DataField(ResourceStringTable.GetString(-386593751), new BooleanValue(true));
        AddItem(enabledField);
        layerField = new DataField(ResourceStringTable.GetString(-386593720), new IntValue(0));
        AddItem(layerField);
        visibleField = new DataField(ResourceStringTable.GetString(-386593685), new BooleanValue(true));
        AddItem(visibleField);
        indexField = new DataField(ResourceStringTable.GetString(-386593356), new IntValue(0));
        AddItem(indexField);
    }

    #region Kind and flags
    internal string GetKind()
    {
        return kind;
    }

    internal void SetKind(string value)
    {
        kind = value;
    }

    internal void SetTemplateName(string value)
    {
        templateName = value;
    }

    internal void SetPersistent(bool value)
    {
        persistent = value;
    }

    internal void SetShared(bool value)
    {
        shared = value;
    }

    /// <summary>
    /// True while the page is shown (from GoLive until Remove): only then do data points reach the view.
    /// </summary>
    internal bool IsLive()
    {
        return live;
    }

    /// <summary>
    /// The client operations of the view (the ChoiceSettings of the page file and of the view itself).
    /// </summary>
    internal ItemCollection GetChoices()
    {
        return choices;
    }
    #endregion

    #region Inspector read-outs
    internal string GetDescriptionText()
    {
        return descriptionField.GetStringValue();
    }

    internal int GetPriority()
    {
        return priorityField.GetIntValue();
    }

    internal bool IsEnabled()
    {
        return enabledField.GetBoolValue();
    }

    internal void SetEditable(bool value)
    {
        enabledField.SetBoolValue(value);
    }

    internal int GetLayer()
    {
        return layerField.GetIntValue();
    }

    internal void SetLayer(int value)
    {
        layerField.SetIntValue(value);
    }

    internal bool IsVisible()
    {
        return visibleField.GetBoolValue();
    }

    internal void SetVisible(bool value)
    {
        visibleField.SetBoolValue(value);
    }

    internal int GetIndex()
    {
        return indexField.GetIntValue();
    }

    internal void SetIndex(int value)
    {
        indexField.SetIntValue(value);
    }

    internal double GetAltitude()
    {
        return position;
    }

    internal void SetPosition(double value)
    {
        position = value;
        sourceChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Adds the fields of a collection to the client values, except those listed and those already there.
    /// </summary>
    internal void CollectUnlistedItems(ItemCollection items, IDictionary<string, object> values, HashSet<string> listed)
    {
        foreach (DictionaryEntry entry in items)
        {
            DataField field = entry.Value as DataField;
            if (field != null && !field.IsContainer() && !listed.Contains(field.GetName()) && !values.ContainsKey(field.GetName()))
            {
                values.Add(field.GetName(), field.GetDisplayText());
            }
        }
    }
    #endregion

    #region Events
    internal void AddRequestHandler(EventHandler handler)
    {
        request += handler;
    }

    internal void RemoveRequestHandler(EventHandler handler)
    {
        request -= handler;
    }

    internal void AddDataRequestHandler(EventHandler handler)
    {
        dataRequest += handler;
    }

    internal void AddDataChangedHandler(EventHandler handler)
    {
        dataChanged += handler;
    }

    internal void RemoveDataChangedHandler(EventHandler handler)
    {
        dataChanged -= handler;
    }

    internal void AddRefreshHandler(EventHandler handler)
    {
        refresh += handler;
    }

    internal void RemoveRefreshHandler(EventHandler handler)
    {
        refresh -= handler;
    }

    internal void AddSourceChangedHandler(SourceEventHandler handler)
    {
        sourceChanged += handler;
    }

    internal void RemoveSourceChangedHandler(SourceEventHandler handler)
    {
        sourceChanged -= handler;
    }

    /// <summary>
    /// Asks the document for client operations (the ChoiceSettings or the request in the arguments).
    /// </summary>
    internal void RaiseRequest(object sender, ContextEventArgs args)
    {
        request(sender, args);
    }

    /// <summary>
    /// Asks the session for data: the handler fills the arguments before this returns.
    /// </summary>
    internal void RaiseDataRequest(object sender, ContextEventArgs args)
    {
        dataRequest(sender, args);
    }

    /// <summary>
    /// Tells the inspector that the view's values changed.
    /// </summary>
    internal void RaiseChanged(object sender, EventArgs args)
    {
        dataChanged(sender, args);
    }
    #endregion

    #region Slots
    /// <summary>
    /// A value of the view changed after it was set up: the document sends the view again.
    /// </summary>
    internal virtual void OnChangedAfterBase(object sender, EventArgs args)
    {
        NotifyRefreshed(sender, args);
    }

    /// <summary>
    /// The state message's action, without the lock check (the inspector forwards it).
    /// </summary>
    internal virtual void ApplyActivate(bool value)
    {
        HandleActivate(value);
    }

    internal virtual void ApplyIncrease(bool value)
    {
        HandleIncrease(value);
    }

    internal virtual void ApplyReset(bool value)
    {
        HandleReset(value);
    }

    /// <summary>
    /// The inspector sets the view's value.
    /// </summary>
    internal virtual void SetPairedValue(double value)
    {
    }

    internal override void GoLive()
    {
        base.GoLive();
        live = true;
    }

    internal override void Remove()
    {
        base.Remove();
        live = false;
        refresh(this, EventArgs.Empty);
    }
    #endregion
}
