using System;
using System.Collections.Generic;

/// <summary>
/// A control that publishes a series to the client: on the state message it asks the session for the
/// series (a NodeContext when it publishes, a RowSetController with the rows otherwise); the station's answer,
/// the archived values of its data point, fills it, and the document sends it with the control's source, label,
/// value and color settings. The client acknowledges with an action, which releases the session's lock.
/// </summary>
internal abstract class SeriesExporter : ControlBase
{
    private ViewSettings2 sourceItem;
    private ThemeOptions labelItem;
    private ThemeOptions valueItem;
    private ThemeOptions colorItem;
    private ViewSettings2 firstElement;
    private NumericTextField secondElement;
    private TextStyle thirdElement;
    internal bool isPublished;
    internal int pendingCount;
    private ContextEventArgs pendingRequest;

    protected SeriesExporter()
    {
        sourceItem = new ViewSettings2(ResourceStringTable.GetString(-386578679));
        AddItem(sourceItem);
        labelItem = new ThemeOptions(ResourceStringTable.GetString(-386578625));
        AddItem(labelItem);
        valueItem = new ThemeOptions(ResourceStringTable.GetString(-386578616));
        AddItem(valueItem);
        colorItem = new ThemeOptions(ResourceStringTable.GetString(-386580351));
        AddItem(colorItem);
        firstElement = new ViewSettings2(ResourceStringTable.GetString(-386500727));
        AddItem(firstElement);
        secondElement = new NumericTextField(ResourceStringTable.GetString(-386500728));
        AddItem(secondElement);
        thirdElement = new TextStyle(ResourceStringTable.GetString(-386500729));
        AddItem(thirdElement);
        isPublished = false;
        pendingCount = 0;
    }

    internal ViewSettings2 GetSourceItem()
    {
        return sourceItem;
    }

    internal ThemeOptions GetLabelItem()
    {
        return labelItem;
    }

    internal ThemeOptions GetValueItem()
    {
        return valueItem;
    }

    internal ThemeOptions GetColorItem()
    {
        return colorItem;
    }

    internal ViewSettings2 GetFirstElement()
    {
        return firstElement;
    }

    internal NumericTextField GetSecondElement()
    {
        return secondElement;
    }

    internal TextStyle GetThirdElement()
    {
        return thirdElement;
    }

    private ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    /// <summary>
    /// Asks the session for the series of the control's data point; the session stays locked until the client
    /// acknowledges.
    /// </summary>
    internal void PublishSeries(bool publish)
    {
        IList<TimedKey> registrations = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386589478));
        if (registrations != null && registrations.Count != 0)
        {
            ContextEventArgs request;
            if (publish)
            {
                request = new NodeContext(registrations[0].GetKey(), new ItemCollection(false), owner);
            }
            else
            {
                request = new RowSetController(registrations[0].GetKey(), new ItemCollection(false));
            }
            RaiseDataRequest(this, request);
            GetProxyContext().SetIsLocked(true);
            isPublished = true;
            pendingCount++;
            pendingRequest = request;
        }
    }

    /// <summary>
    /// The archived values of the control's data point (time and value each) become the items or rows of the
    /// pending series, which goes to the document; other entries are the control's values.
    /// </summary>
    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        MessageInfo series = args.GetSeriesEntry();
        if (series == null)
        {
            base.NotifyItemChanged(sender, args);
            return;
        }
        if (pendingRequest == null || !HasProject(series.GetKey().GetSecondId()))
        {
            return;
        }
        IList<IDictionary<string, object>> items = pendingRequest is RowSetController ? (pendingRequest as RowSetController).GetRows() : new List<IDictionary<string, object>>();
        foreach (KeyValuePair<DateTime, ValueBase2> sample in series.GetSamples())
        {
            items.Add(new Dictionary<string, object> { { ResourceStringTable.GetString(-386576868), sample.Key }, { ResourceStringTable.GetString(-386568205), sample.Value == null ? null : sample.Value.GetBoxedValue() } });
        }
        if (pendingRequest is NodeContext)
        {
            (pendingRequest as NodeContext).SetItems(items);
        }
        RaiseRequest(this, pendingRequest);
        pendingRequest = null;
    }

    internal override void Initialize()
    {
        base.Initialize();
        SubscribeSlotChanges(GetSecondElement());
        SubscribeSlotChanges(GetThirdElement());
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool HandleActivate(bool value)
    {
        if (base.HandleActivate(value))
        {
            return true;
        }
        PublishSeries(value);
        return true;
    }
}
