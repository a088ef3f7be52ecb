using System;
using System.Collections.Generic;
using GaldaVio.Dom.Dynamic;
using GaldaVio.Model;

/// <summary>
/// Collects the client operations a page's changes make, until the session takes them (TakeOperations):
/// changed display fields, elements added, hidden, shown or changed as a whole, and the operations the
/// document builds for its views. While suppressed it records nothing: from its start until the page is set
/// up (the end of the page's first LoadDocument), and while a visitor rewrites the page.
/// </summary>
internal sealed class DomChangeRecorder
{
    private IList<ClientDomOperation> operations = new List<ClientDomOperation>();
    private bool suppressed = true;

    internal void SetSuppressed(bool value)
    {
        suppressed = value;
    }

    /// <summary>
    /// The operations recorded so far; the recorder starts a new list.
    /// </summary>
    internal IList<ClientDomOperation> TakeOperations()
    {
        IList<ClientDomOperation> taken = operations;
        operations = new List<ClientDomOperation>();
        return taken;
    }

    private void Record(int nameId, IDictionary<string, object> data)
    {
        if (!suppressed)
        {
            ClientDomOperation operation = new ClientDomOperation(ResourceStringTable.GetString(nameId));
            operation.Data.Add(data);
            operations.Add(operation);
        }
    }

    private void RecordElement(int nameId, ElementNode element)
    {
        if (!suppressed)
        {
            ClientDomOperation operation = new ClientDomOperation(ResourceStringTable.GetString(nameId));
            element.BuildClientDictionary(operation);
            operations.Add(operation);
        }
    }

    private IDictionary<string, object> CreateIdData(ElementNode element)
    {
        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ResourceStringTable.GetString(-386575970), element.GetId());
        return data;
    }

    #region Element changes
    /// <summary>
    /// A subscribed display field of an element changed.
    /// </summary>
    internal void RecordValue(ElementNode element, DataField field)
    {
        IDictionary<string, object> data = CreateIdData(element);
        ItemCollection node = field.GetOwner();
        data.Add(ResourceStringTable.GetString(-386500801), node == null || node == element ? string.Empty : node.GetName());
        data.Add(ResourceStringTable.GetString(-386572628), field.GetName());
        data.Add(ResourceStringTable.GetString(-386500802), field.GetDisplayText());
        Record(-386500780, data);
    }

    /// <summary>
    /// An element wants to be sent again as a whole.
    /// </summary>
    internal void OnDataChanged(object sender, EventArgs args)
    {
        ElementNode element = sender as ElementNode;
        if (element != null)
        {
            RecordElement(-386500781, element);
        }
    }

    /// <summary>
    /// An element was registered in the document.
    /// </summary>
    internal void RecordElementAdd(ItemEventArgs args)
    {
        RecordElement(-386500782, args.GetItem());
    }

    /// <summary>
    /// An element was taken out of the page's updates.
    /// </summary>
    internal void RecordElementHide(ElementNode element)
    {
        Record(-386500783, CreateIdData(element));
    }

    /// <summary>
    /// An element was put back into the page's updates: it is sent again.
    /// </summary>
    internal void RecordElementShow(ElementNode element)
    {
        RecordElement(-386500784, element);
    }

    internal void RecordMessage(string message)
    {
        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ResourceStringTable.GetString(-386500809), message);
        Record(-386500785, data);
    }
    #endregion

    #region Operations of the views
    internal void AddResetOperation()
    {
        Record(-386500786, new Dictionary<string, object>());
    }

    internal void AddClearOperation()
    {
        Record(-386500787, new Dictionary<string, object>());
    }

    internal void AddRowOperation(IDictionary<string, object> settings, IDictionary<string, string> attributes, IList<AlexaSheetItemInformationModel> items, IDictionary<string, string> texts)
    {
        IDictionary<string, object> data = CreateViewData(settings, attributes, texts);
        data.Add(ResourceStringTable.GetString(-386500808), items);
        Record(-386500788, data);
    }

    internal void AddInsertOperation(IDictionary<string, object> settings, IDictionary<string, string> attributes, IDictionary<string, object> values, IDictionary<string, string> texts)
    {
        Record(-386500789, CreateViewData(settings, attributes, values, texts));
    }

    internal void AddUpdateOperation(IDictionary<string, object> settings, IDictionary<string, string> attributes, IDictionary<string, object> values, IDictionary<string, string> texts)
    {
        Record(-386500790, CreateViewData(settings, attributes, values, texts));
    }

    internal void AddDeleteOperation(IDictionary<string, object> settings, IDictionary<string, string> attributes, IDictionary<string, object> values, IDictionary<string, string> texts)
    {
        Record(-386500791, CreateViewData(settings, attributes, values, texts));
    }

    internal void AddEventOperation(IDictionary<string, object> settings, IDictionary<string, string> attributes, IDictionary<string, string> texts)
    {
        Record(-386500792, CreateViewData(settings, attributes, texts));
    }

    internal void AddStyleOperation(IDictionary<string, string> attributes, IList<IDictionary<string, object>> rows, IDictionary<string, string> texts)
    {
        Record(-386500793, CreateRowData(attributes, rows, texts));
    }

    internal void AddCssOperation(IDictionary<string, string> attributes, IList<IDictionary<string, object>> rows, IDictionary<string, string> texts)
    {
        Record(-386500794, CreateRowData(attributes, rows, texts));
    }

    internal void AddClassOperation(IDictionary<string, string> attributes, IList<IDictionary<string, object>> rows, IDictionary<string, string> texts)
    {
        Record(-386500795, CreateRowData(attributes, rows, texts));
    }

    internal void AddAttachOperation(IDictionary<string, object> data)
    {
        Record(-386500796, data);
    }

    internal void AddHideOperation(IDictionary<string, object> data)
    {
        Record(-386500797, data);
    }

    internal void AddShowOperation(IDictionary<string, object> data)
    {
        Record(-386500798, data);
    }

    internal void AddRawOperation(IDictionary<string, object> data)
    {
        Record(-386500799, data);
    }

    /// <summary>
    /// A view's operation replaces a value on the client: the view's id, the field's name and value.
    /// </summary>
    internal void AddReplaceOperation(object sender, DataField field)
    {
        IDictionary<string, object> data = new Dictionary<string, object>();
        if (sender is ElementNode)
        {
            data.Add(ResourceStringTable.GetString(-386575970), (sender as ElementNode).GetId());
        }
        if (field != null)
        {
            data.Add(ResourceStringTable.GetString(-386572628), field.GetName());
            data.Add(ResourceStringTable.GetString(-386500802), field.GetDisplayText());
        }
        Record(-386500800, data);
    }

    private IDictionary<string, object> CreateViewData(IDictionary<string, object> settings, IDictionary<string, string> attributes, IDictionary<string, string> texts)
    {
        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ResourceStringTable.GetString(-386500803), settings);
        data.Add(ResourceStringTable.GetString(-386500804), attributes);
        data.Add(ResourceStringTable.GetString(-386500806), texts);
        return data;
    }

    private IDictionary<string, object> CreateViewData(IDictionary<string, object> settings, IDictionary<string, string> attributes, IDictionary<string, object> values, IDictionary<string, string> texts)
    {
        IDictionary<string, object> data = CreateViewData(settings, attributes, texts);
        data.Add(ResourceStringTable.GetString(-386500805), values);
        return data;
    }

    private IDictionary<string, object> CreateRowData(IDictionary<string, string> attributes, IList<IDictionary<string, object>> rows, IDictionary<string, string> texts)
    {
        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ResourceStringTable.GetString(-386500804), attributes);
        data.Add(ResourceStringTable.GetString(-386500807), rows);
        data.Add(ResourceStringTable.GetString(-386500806), texts);
        return data;
    }
    #endregion
}
