using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal sealed class ClientSubscriptionSession : ControlBase
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClientSubscriptionSession));

    private DataField enabledSetting;
    private DataField limitSetting;
    private DataField offsetSetting;
    private DataField retrySetting;
    private DataField nameSetting;
    private ThemeOptions leftColumn;
    private ThemeOptions rightColumn;
    private ThemeOptions keyColumn;
    private ThemeOptions sortColumn;
    private bool isStreaming;
    internal GuidPairKey currentKey;
    private IDictionary<GuidPairKey, TimedKey> latestValues = new Dictionary<GuidPairKey, TimedKey>();

    public ClientSubscriptionSession()
    {
        SetLeftColumn(new ThemeOptions(ResourceStringTable.GetString(-386578625)));
        AddItem(GetLeftColumn());
        SetRightColumn(new ThemeOptions(ResourceStringTable.GetString(-386568934)));
        AddItem(GetRightColumn());
        SetKeyColumn(new ThemeOptions(ResourceStringTable.GetString(-386568713)));
        AddItem(GetKeyColumn());
        SetSortColumn(new ThemeOptions(ResourceStringTable.GetString(-386568947)));
        AddItem(GetSortColumn());
        SetEnabledSetting(new DataField(ResourceStringTable.GetString(-386594712), new BooleanValue(false)));
        AddItem(GetEnabledSetting());
        SetLimitSetting(new DataField(ResourceStringTable.GetString(-386594432), new IntValue(0)));
        AddItem(GetLimitSetting());
        SetOffsetSetting(new DataField(ResourceStringTable.GetString(-386594381), new IntValue(0)));
        AddItem(GetOffsetSetting());
        SetRetrySetting(new DataField(ResourceStringTable.GetString(-386594395), new IntValue(0)));
        AddItem(GetRetrySetting());
        SetNameSetting(new DataField(ResourceStringTable.GetString(-386578453), new StringValue(string.Empty)));
        AddItem(GetNameSetting());
        isStreaming = false;
        SetKind(ResourceStringTable.GetString(-386594368));
    }

    internal DataField GetEnabledSetting()
    {
        return enabledSetting;
    }

    private void SetEnabledSetting(DataField e)
    {
        enabledSetting = e;
    }

    internal DataField GetLimitSetting()
    {
        return limitSetting;
    }

    private void SetLimitSetting(DataField e)
    {
        limitSetting = e;
    }

    internal DataField GetOffsetSetting()
    {
        return offsetSetting;
    }

    private void SetOffsetSetting(DataField e)
    {
        offsetSetting = e;
    }

    internal DataField GetRetrySetting()
    {
        return retrySetting;
    }

    private void SetRetrySetting(DataField e)
    {
        retrySetting = e;
    }

    internal DataField GetNameSetting()
    {
        return nameSetting;
    }

    internal void SetNameSetting(DataField e)
    {
        nameSetting = e;
    }

    internal bool IsEnabled()
    {
        return GetEnabledSetting().GetBoolValue();
    }

    internal void SetEnabled(bool e)
    {
        GetEnabledSetting().SetBoolValue(e);
    }

    internal int GetLimit()
    {
        return GetLimitSetting().GetIntValue();
    }

    internal void SetLimit(int e)
    {
        GetLimitSetting().SetIntValue(e);
    }

    internal int GetOffset()
    {
        return GetOffsetSetting().GetIntValue();
    }

    internal void SetOffset(int e)
    {
        GetOffsetSetting().SetIntValue(e);
    }

    internal int GetRetry()
    {
        return GetRetrySetting().GetIntValue();
    }

    internal void SetRetry(int e)
    {
        GetRetrySetting().SetIntValue(e);
    }

    internal string GetName()
    {
        return GetNameSetting().GetStringValue();
    }

    internal void SetName(string e)
    {
        GetNameSetting().SetStringValue(e);
    }

    internal ThemeOptions GetLeftColumn()
    {
        return leftColumn;
    }

    private void SetLeftColumn(ThemeOptions e)
    {
        leftColumn = e;
    }

    internal ThemeOptions GetRightColumn()
    {
        return rightColumn;
    }

    private void SetRightColumn(ThemeOptions e)
    {
        rightColumn = e;
    }

    internal ThemeOptions GetKeyColumn()
    {
        return keyColumn;
    }

    private void SetKeyColumn(ThemeOptions e)
    {
        keyColumn = e;
    }

    internal ThemeOptions GetSortColumn()
    {
        return sortColumn;
    }

    private void SetSortColumn(ThemeOptions e)
    {
        sortColumn = e;
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation clientDomOperation)
    {
        IDictionary<string, object> parameters = base.BuildClientDictionary(clientDomOperation);
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386578453)))
        {
            parameters.Add(ResourceStringTable.GetString(-386578453), GetNameSetting().GetStringValue());
        }

        if (parameters[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386578658))
        {
            GetLeftColumn().SetCaptionValue(ResourceStringTable.GetString(-386574088));
            GetRightColumn().SetCaptionValue(ResourceStringTable.GetString(-386566802));
            GetKeyColumn().SetCaptionValue(GetLeftColumn().GetCaptionValue());
            GetSortColumn().SetCaptionValue(GetRightColumn().GetCaptionValue());
        }
        else if (parameters[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386569113))
        {
            GetLeftColumn().SetCaptionValue(ResourceStringTable.GetString(-386594309));
            GetRightColumn().SetCaptionValue(ResourceStringTable.GetString(-386589164));
            GetKeyColumn().SetCaptionValue(ResourceStringTable.GetString(-386588954));
            GetSortColumn().SetCaptionValue(ResourceStringTable.GetString(-386566802));
        }
        return parameters;
    }

    private ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        LabeledModel labeled = args as LabeledModel;
        if (labeled != null)
        {
            string command = labeled.GetLabel();
            if (command == ResourceStringTable.GetString(-386594327))
                StopStreaming();
            else if (command == ResourceStringTable.GetString(-386594539))
                PublishCurrentKey();
            else if (command == ResourceStringTable.GetString(-386594560))
                PublishReceivedValue(labeled);
            else if (command == ResourceStringTable.GetString(-386568922))
                UpdateNodeAttributes(labeled);
        }
        return true;
    }

    private void StopStreaming()
    {
        isStreaming = false;
        GetProxyContext().SetIsLocked(false);
    }

    private void PublishCurrentKey()
    {
        if (currentKey != null)
        {
            TimedValueItem item = new TimedValueItem(DateTime.Now, currentKey.GetFirstId(), currentKey.GetSecondId(), new DoubleValue(1d));
            RaiseInvalidated(this, new EntryEventArgs(item));
        }
    }

    private void PublishReceivedValue(LabeledModel e)
    {
        IDictionary<string, object> p = e.GetScriptArguments();
        object x, y, z;
        if (p != null && p.TryGetValue(ResourceStringTable.GetString(-386568975), out x) && p.TryGetValue(ResourceStringTable.GetString(-386568963), out y) && p.TryGetValue(ResourceStringTable.GetString(-386570868), out z))
        {
            Guid firstId = new Guid(x as string);
            Guid secondId = new Guid(y as string);
            DoubleValue value = new DoubleValue(Convert.ToDouble(z));
            TimedValueItem item = new TimedValueItem(DateTime.Now, firstId, secondId, value);
            RaiseInvalidated(this, new EntryEventArgs(item));
        }
    }

    private void UpdateNodeAttributes(LabeledModel e)
    {
        if (e is null)
            return;
        IList<TimedKey> keys = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594547));
        if (keys != null && keys.Count != 0)
        {
            ItemCollection items = new ItemCollection(false);
            NodeContext2 node = new NodeContext2(keys[0].GetKey(), items, owner);
            node.SetAttributes(e.GetScriptArguments());
            RaiseDataRequest(this, node);
        }
    }

    internal override bool ResolveFlag(bool e)
    {
        StartStreaming(e);
        return true;
    }

    private void StartStreaming(bool e)
    {
        NodeContext2 node = BuildNode();
        if (node != null)
        {
            GetProxyContext().SetIsLocked(true);
            isStreaming = true;
            RaiseContextChanged(this, node);
        }
    }

    private NodeContext2 BuildNode()
    {
        NodeContext2 node;
        IList<TimedKey> keys = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594547));
        node = null;
        if (keys != null && keys.Count != 0)
        {
            Guid groupId;
            TimedKey latest;
            DoubleValue value, groupValue;
            ItemCollection items = new ItemCollection(false);
            node = new NodeContext2(keys[0].GetKey(), items, owner);
            RaiseDataRequest(this, node);
            if (node.GetAttributes() != null)
            {
                foreach (IDictionary<string, object> w in (IList<IDictionary<string, object>>)node.GetAttributes()[ResourceStringTable.GetString(-386569022)])
                {
                    Guid id = (Guid)w[ResourceStringTable.GetString(-386570821)];
                    groupId = (Guid)w[ResourceStringTable.GetString(-386570839)];
                    GuidPairKey group = new GuidPairKey(id, groupId);
                    latest = null;
                    if (groupId == Guid.Empty)
                    {
                        Guid startId = (Guid)w[ResourceStringTable.GetString(-386568975)];
                        Guid stopId = (Guid)w[ResourceStringTable.GetString(-386568963)];
                        if (latestValues.TryGetValue(new GuidPairKey(startId, stopId), out latest))
                        {
                            value = ((TimedValueItem)latest).GetValue() as DoubleValue;
                            if (value != null)
                            {
                                w.Add(ResourceStringTable.GetString(-386594497), value.GetValue());
                            }
                        }
                    }
                    else if (latestValues.TryGetValue(group, out latest))
                    {
                        groupValue = ((TimedValueItem)latest).GetValue() as DoubleValue;
                        if (groupValue != null)
                        {
                            w.Add(ResourceStringTable.GetString(-386594497), groupValue.GetValue());
                        }
                    }
                }
                currentKey = (GuidPairKey)node.GetAttributes()[ResourceStringTable.GetString(-386594519)];
            }
            else
            {
                node = null;
            }
        }
        return node;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs e)
    {
        TimedValueItem item = e.GetItemEntry();
        if (item != null)
        {
            latestValues[item.GetKey()] = item;
        }

        if (isStreaming)
        {
            ItemCollection items = new ItemCollection(false);
            ItemContext context = new ItemContext(item, items);
            RaiseContextChanged(this, context);
        }
    }

    public override void SetProjectLinks(IDictionary<Guid, HashSet<GuidPairKey>> e)
    {
        NodeContext2 node = BuildNode();
        if (node != null)
        {
            RegisterEntries(node.GetAttributes(), e);
        }
        base.SetProjectLinks(e);
    }

    private void RegisterEntries(IDictionary<string, object> e, IDictionary<Guid, HashSet<GuidPairKey>> container)
    {
        foreach (IDictionary<string, object> w in (IList<IDictionary<string, object>>)e[ResourceStringTable.GetString(-386569022)])
        {
            Guid startId = (Guid)w[ResourceStringTable.GetString(-386568975)];
            Guid stopId = (Guid)w[ResourceStringTable.GetString(-386568963)];
            Guid siteId = (Guid)w[ResourceStringTable.GetString(-386570821)];
            Guid groupId = (Guid)w[ResourceStringTable.GetString(-386570839)];

            GuidPairKey last = new GuidPairKey(startId, stopId);
            GuidPairKey existing = new GuidPairKey(siteId, groupId);
            HashSet<GuidPairKey> s;
            if (!container.TryGetValue(last.GetFirstId(), out s))
            {
                s = new HashSet<GuidPairKey>();
                container[last.GetFirstId()] = s;
            }
            s.Add(last);

            if (!container.TryGetValue(existing.GetFirstId(), out s))
            {
                s = new HashSet<GuidPairKey>();
                container[existing.GetFirstId()] = s;
            }
            s.Add(existing);
            if (existing.GetSecondId() == Guid.Empty)
            {
                BindingRegistry.PostDiagnostic(ResourceStringTable.GetString(-386594497), new TimedKey(DateTime.Now, last.GetFirstId(), last.GetSecondId()));
            }
            else
            {
                BindingRegistry.PostDiagnostic(ResourceStringTable.GetString(-386594497), new TimedKey(DateTime.Now, existing.GetFirstId(), existing.GetSecondId()));
            }
        }
    }

    internal override void Reset()
    {
        base.Reset();
        ApplyDoubleToAll(string.Empty, 0d);
    }
}
