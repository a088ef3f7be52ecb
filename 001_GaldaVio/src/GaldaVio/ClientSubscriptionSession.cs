/*
 * A control that keeps five setting fields and four caption labels, answers client commands, and
 * streams live values for a scene returned by a data request. Activation runs BuildNode, which
 * raises a data request for the first registration under one resource key, copies each scene
 * item's last cached value into it and remembers the scene key. StartStreaming then locks the
 * owner ProxyContext and sets isStreaming until a stop command clears both. NotifyItemChanged
 * fills the latestValues cache and, while streaming, forwards each change as a request.
 * CollectSubscriptions reuses BuildNode to add each scene item's keys to the caller's subscription
 * map.
 */
using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;

internal sealed class ClientSubscriptionSession : ControlBase
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClientSubscriptionSession));

    private DataField autoRefreshSetting;
    private DataField pageIndexSetting;
    private DataField pageCountSetting;
    private DataField zoomSetting;
    private DataField modeSetting;
    private ThemeOptions headerLabel;
    private ThemeOptions statusLabel;
    private ThemeOptions footerLabel;
    private ThemeOptions helpLabel;
    private bool isStreaming;
    /// <summary>
    /// Scene key stored by the last BuildNode that got attributes back; PublishCurrentKey does
    /// nothing while it is null. It is internal, so other code in the assembly can also set it.
    /// </summary>
    internal GuidPairKey currentKey;
    /// <summary>
    /// Most recent item per key, written by NotifyItemChanged and read by BuildNode to prefill
    /// scene items. Entries are replaced per key and not removed by this class.
    /// </summary>
    private IDictionary<GuidPairKey, TimedKey> latestValues = new Dictionary<GuidPairKey, TimedKey>();

    /// <summary>
    /// Each field and label is stored by its setter and then read back through its getter for
    /// AddItem, so each setter must run before its AddItem call or null would be added. The four
    /// labels are added first, then the five settings. The settings start as false, 0, 0, 0 and an
    /// empty string, and streaming starts off.
    /// </summary>
    public ClientSubscriptionSession()
    {
        SetHeaderLabel(new ThemeOptions(ResourceStringTable.GetString(-386578625)));
        AddItem(GetLeftColumn());
        SetStatusLabel(new ThemeOptions(ResourceStringTable.GetString(-386568934)));
        AddItem(GetRightColumn());
        SetFooterLabel(new ThemeOptions(ResourceStringTable.GetString(-386568713)));
        AddItem(GetKeyColumn());
        SetHelpLabel(new ThemeOptions(ResourceStringTable.GetString(-386568947)));
        AddItem(GetSortColumn());
        SetAutoRefreshSetting(new DataField(ResourceStringTable.GetString(-386594712), new BooleanValue(false)));
        AddItem(GetEnabledSetting());
        SetPageIndexSetting(new DataField(ResourceStringTable.GetString(-386594432), new IntValue(0)));
        AddItem(GetLimitSetting());
        SetPageCountSetting(new DataField(ResourceStringTable.GetString(-386594381), new IntValue(0)));
        AddItem(GetOffsetSetting());
        SetZoomSetting(new DataField(ResourceStringTable.GetString(-386594395), new IntValue(0)));
        AddItem(GetRetrySetting());
        // The mode field is named with the same resource key that BuildClientDictionary looks up
        // in the client dictionary.
        SetModeSetting(new DataField(ResourceStringTable.GetString(-386578453), new StringValue(string.Empty)));
        AddItem(GetNameSetting());
        isStreaming = false;
        SetKind(ResourceStringTable.GetString(-386594368));
    }

    /// <summary>
    /// The setting getters do not match the field names: GetEnabledSetting returns
    /// autoRefreshSetting, GetLimitSetting the page index, GetOffsetSetting the page count,
    /// GetRetrySetting the zoom and GetNameSetting the mode.
    /// </summary>
    internal DataField GetEnabledSetting()
    {
        return autoRefreshSetting;
    }

    private void SetAutoRefreshSetting(DataField e)
    {
        autoRefreshSetting = e;
    }

    internal DataField GetLimitSetting()
    {
        return pageIndexSetting;
    }

    private void SetPageIndexSetting(DataField e)
    {
        pageIndexSetting = e;
    }

    internal DataField GetOffsetSetting()
    {
        return pageCountSetting;
    }

    private void SetPageCountSetting(DataField e)
    {
        pageCountSetting = e;
    }

    internal DataField GetRetrySetting()
    {
        return zoomSetting;
    }

    private void SetZoomSetting(DataField e)
    {
        zoomSetting = e;
    }

    internal DataField GetNameSetting()
    {
        return modeSetting;
    }

    /// <summary>
    /// Unlike the other setters this one is internal, so code outside the class can swap the mode
    /// field; it is not passed to AddItem again.
    /// </summary>
    internal void SetModeSetting(DataField e)
    {
        modeSetting = e;
    }

    /// <summary>
    /// The typed accessors read and write through the getters, so they follow the same mapping; for
    /// example GetPageIndex reads the field that GetLimitSetting returns.
    /// </summary>
    internal bool IsAutoRefresh()
    {
        return GetEnabledSetting().GetBoolValue();
    }

    internal void SetAutoRefresh(bool e)
    {
        GetEnabledSetting().SetBoolValue(e);
    }

    internal int GetPageIndex()
    {
        return GetLimitSetting().GetIntValue();
    }

    internal void SetPageIndex(int e)
    {
        GetLimitSetting().SetIntValue(e);
    }

    internal int GetPageCount()
    {
        return GetOffsetSetting().GetIntValue();
    }

    internal void SetPageCount(int e)
    {
        GetOffsetSetting().SetIntValue(e);
    }

    internal int GetZoom()
    {
        return GetRetrySetting().GetIntValue();
    }

    internal void SetZoom(int e)
    {
        GetRetrySetting().SetIntValue(e);
    }

    internal string GetMode()
    {
        return GetNameSetting().GetStringValue();
    }

    internal void SetMode(string e)
    {
        GetNameSetting().SetStringValue(e);
    }

    /// <summary>
    /// Caption getters also differ from the field names: GetLeftColumn gives headerLabel,
    /// GetRightColumn statusLabel, GetKeyColumn footerLabel and GetSortColumn helpLabel.
    /// </summary>
    internal ThemeOptions GetLeftColumn()
    {
        return headerLabel;
    }

    private void SetHeaderLabel(ThemeOptions e)
    {
        headerLabel = e;
    }

    internal ThemeOptions GetRightColumn()
    {
        return statusLabel;
    }

    private void SetStatusLabel(ThemeOptions e)
    {
        statusLabel = e;
    }

    internal ThemeOptions GetKeyColumn()
    {
        return footerLabel;
    }

    private void SetFooterLabel(ThemeOptions e)
    {
        footerLabel = e;
    }

    internal ThemeOptions GetSortColumn()
    {
        return helpLabel;
    }

    private void SetHelpLabel(ThemeOptions e)
    {
        helpLabel = e;
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
    }

    /// <summary>
    /// The mode value is added under the mode key only when the base dictionary lacks it, so an
    /// existing base entry wins over the field. That value is then compared with two resource
    /// strings: on a match the four captions are rewritten, and on neither they keep their current
    /// text. Building the dictionary therefore changes the captions as a side effect.
    /// </summary>
    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation clientDomOperation)
    {
        IDictionary<string, object> parameters = base.BuildClientDictionary(clientDomOperation);
        if (!parameters.ContainsKey(ResourceStringTable.GetString(-386578453)))
        {
            parameters.Add(ResourceStringTable.GetString(-386578453), GetNameSetting().GetStringValue());
        }

        // In this branch the key and sort captions copy the left and right captions, so the four
        // labels show only two texts.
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

    /// <summary>
    /// Returns null when owner is not a ProxyContext; StartStreaming and StopStreaming call
    /// SetIsLocked on the result directly.
    /// </summary>
    private ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    /// <summary>
    /// A LabeledModel command goes to at most one handler, chosen by comparing it with four
    /// resource strings. Unmatched commands and other argument types are ignored, and the method
    /// returns true in every case.
    /// </summary>
    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        LabeledModel labeled = args as LabeledModel;
        if (labeled != null)
        {
            string command = labeled.GetCommand();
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

    /// <summary>
    /// Clearing isStreaming stops NotifyItemChanged from forwarding changes, and the ProxyContext
    /// locked by StartStreaming is unlocked.
    /// </summary>
    private void StopStreaming()
    {
        isStreaming = false;
        GetProxyContext().SetIsLocked(false);
    }

    /// <summary>
    /// Writes a value of 1, stamped with the local time, for currentKey's two ids through
    /// RaiseValueWritten.
    /// </summary>
    private void PublishCurrentKey()
    {
        if (currentKey != null)
        {
            TimedValueItem item = new TimedValueItem(DateTime.Now, currentKey.GetFirstId(), currentKey.GetSecondId(), new DoubleValue(1d));
            RaiseValueWritten(this, new EntryEventArgs(item));
        }
    }

    /// <summary>
    /// All three script arguments must be present; if the dictionary is null or any key is missing,
    /// nothing is written. The two ids must parse as Guid strings, or the Guid constructor throws;
    /// a null number converts to 0.
    /// </summary>
    private void PublishReceivedValue(LabeledModel e)
    {
        IDictionary<string, object> arguments = e.GetScriptArguments();
        object domainValue, itemValue, numberValue;
        if (arguments != null && arguments.TryGetValue(ResourceStringTable.GetString(-386568975), out domainValue) && arguments.TryGetValue(ResourceStringTable.GetString(-386568963), out itemValue) && arguments.TryGetValue(ResourceStringTable.GetString(-386570868), out numberValue))
        {
            Guid firstId = new Guid(domainValue as string);
            Guid secondId = new Guid(itemValue as string);
            DoubleValue value = new DoubleValue(Convert.ToDouble(numberValue));
            TimedValueItem item = new TimedValueItem(DateTime.Now, firstId, secondId, value);
            RaiseValueWritten(this, new EntryEventArgs(item));
        }
    }

    /// <summary>
    /// Builds a node for the first registration under the same resource key that BuildNode uses,
    /// gives it the command's script arguments as attributes and passes it on with
    /// RaiseDataRequest. Without registrations nothing happens.
    /// </summary>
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

    /// <summary>
    /// Starts streaming and returns true even when BuildNode yields no node.
    /// </summary>
    internal override bool HandleActivate(bool e)
    {
        StartStreaming(e);
        return true;
    }

    /// <summary>
    /// Streaming starts only if BuildNode returns a node. The lock and isStreaming are set before
    /// RaiseRequest, so they are already in place while the request is handled.
    /// </summary>
    private void StartStreaming(bool e)
    {
        NodeContext2 node = BuildNode();
        if (node != null)
        {
            GetProxyContext().SetIsLocked(true);
            isStreaming = true;
            RaiseRequest(this, node);
        }
    }

    /// <summary>
    /// Returns null when no registration exists under the resource key, or when the data request
    /// leaves the node's attributes null. Otherwise every scene item in the attribute list gets its
    /// cached value added under another resource key. An item with no cache entry, or whose cached
    /// value is not a DoubleValue, gets nothing added. Finally the scene key attribute is stored in
    /// currentKey.
    /// </summary>
    private NodeContext2 BuildNode()
    {
        NodeContext2 node;
        IList<TimedKey> keys = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594547));
        node = null;
        if (keys != null && keys.Count != 0)
        {
            Guid redundancyItemId;
            TimedKey latest;
            DoubleValue value, redundancyValue;
            ItemCollection items = new ItemCollection(false);
            node = new NodeContext2(keys[0].GetKey(), items, owner);
            // The attributes are read as soon as this call returns, so whatever fills them must do
            // so during the call.
            RaiseDataRequest(this, node);
            if (node.GetAttributes() != null)
            {
                foreach (IDictionary<string, object> sceneItem in (IList<IDictionary<string, object>>)node.GetAttributes()[ResourceStringTable.GetString(-386569022)])
                {
                    Guid redundancyDomainId = (Guid)sceneItem[ResourceStringTable.GetString(-386570821)];
                    redundancyItemId = (Guid)sceneItem[ResourceStringTable.GetString(-386570839)];
                    GuidPairKey redundancyKey = new GuidPairKey(redundancyDomainId, redundancyItemId);
                    latest = null;
                    // An item whose redundancy item id is empty is looked up by its own ids, and
                    // any other item by its redundancy pair. For example, redundancy ids (D2,
                    // empty) with own ids (D1, I1) use the cache entry for (D1, I1), while
                    // redundancy ids (D2, I2) use the entry for (D2, I2).
                    if (redundancyItemId == Guid.Empty)
                    {
                        Guid domainId = (Guid)sceneItem[ResourceStringTable.GetString(-386568975)];
                        Guid itemId = (Guid)sceneItem[ResourceStringTable.GetString(-386568963)];
                        if (latestValues.TryGetValue(new GuidPairKey(domainId, itemId), out latest))
                        {
                            value = ((TimedValueItem)latest).GetValue() as DoubleValue;
                            if (value != null)
                            {
                                sceneItem.Add(ResourceStringTable.GetString(-386594497), value.GetValue());
                            }
                        }
                    }
                    else if (latestValues.TryGetValue(redundancyKey, out latest))
                    {
                        redundancyValue = ((TimedValueItem)latest).GetValue() as DoubleValue;
                        if (redundancyValue != null)
                        {
                            sceneItem.Add(ResourceStringTable.GetString(-386594497), redundancyValue.GetValue());
                        }
                    }
                }
                // Reached only when attributes exist; a null result leaves the previous currentKey
                // in place.
                currentKey = (GuidPairKey)node.GetAttributes()[ResourceStringTable.GetString(-386594519)];
            }
            else
            {
                node = null;
            }
        }
        return node;
    }

    /// <summary>
    /// Caches each non-null item under its key, replacing any older one. While streaming, each
    /// change is then wrapped in a new ItemContext and forwarded through RaiseRequest.
    /// </summary>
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
            RaiseRequest(this, context);
        }
    }

    /// <summary>
    /// BuildNode raises a data request and updates currentKey as a side effect. The node's keys are
    /// added before the base class adds its own.
    /// </summary>
    public override void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> e)
    {
        NodeContext2 node = BuildNode();
        if (node != null)
        {
            RegisterEntries(node.GetAttributes(), e);
        }
        base.CollectSubscriptions(e);
    }

    /// <summary>
    /// For each scene item, its own key and its redundancy key are each added to the set for that
    /// key's first id, creating sets on demand; HashSet ignores repeats. The redundancy key is
    /// added even when its item id is empty. The TimedKey registration follows BuildNode's lookup
    /// choice: the item's own ids when the redundancy item id is empty, otherwise the redundancy
    /// ids.
    /// </summary>
    private void RegisterEntries(IDictionary<string, object> attributes, IDictionary<Guid, HashSet<GuidPairKey>> subscriptions)
    {
        foreach (IDictionary<string, object> sceneItem in (IList<IDictionary<string, object>>)attributes[ResourceStringTable.GetString(-386569022)])
        {
            Guid domainId = (Guid)sceneItem[ResourceStringTable.GetString(-386568975)];
            Guid itemId = (Guid)sceneItem[ResourceStringTable.GetString(-386568963)];
            Guid redundancyDomainId = (Guid)sceneItem[ResourceStringTable.GetString(-386570821)];
            Guid redundancyItemId = (Guid)sceneItem[ResourceStringTable.GetString(-386570839)];

            GuidPairKey key = new GuidPairKey(domainId, itemId);
            GuidPairKey redundancyKey = new GuidPairKey(redundancyDomainId, redundancyItemId);
            HashSet<GuidPairKey> keys;
            if (!subscriptions.TryGetValue(key.GetFirstId(), out keys))
            {
                keys = new HashSet<GuidPairKey>();
                subscriptions[key.GetFirstId()] = keys;
            }
            keys.Add(key);

            if (!subscriptions.TryGetValue(redundancyKey.GetFirstId(), out keys))
            {
                keys = new HashSet<GuidPairKey>();
                subscriptions[redundancyKey.GetFirstId()] = keys;
            }
            keys.Add(redundancyKey);
            if (redundancyKey.GetSecondId() == Guid.Empty)
            {
                // The registration name is the same resource key that BuildNode uses when adding
                // values to scene items.
                BindingRegistry.AddRegistration(ResourceStringTable.GetString(-386594497), new TimedKey(DateTime.Now, key.GetFirstId(), key.GetSecondId()));
            }
            else
            {
                BindingRegistry.AddRegistration(ResourceStringTable.GetString(-386594497), new TimedKey(DateTime.Now, redundancyKey.GetFirstId(), redundancyKey.GetSecondId()));
            }
        }
    }

    /// <summary>
    /// After the base reset, ApplyDoubleToAll is called with an empty string and 0. latestValues,
    /// currentKey and isStreaming are left as they are.
    /// </summary>
    internal override void Reset()
    {
        base.Reset();
        ApplyDoubleToAll(string.Empty, 0d);
    }
}
