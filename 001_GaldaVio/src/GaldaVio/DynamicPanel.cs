/*
 * Builds a panel node whose children are four data settings (auto-refresh, page index, page count,
 * zoom), a mode string and four themed labels, and links it to the binding registry. Activation
 * locks the owning ProxyContext and raises a data request for the first registration under a fixed
 * binding name. One client script call repeats that request with the script's arguments, and
 * another unlocks the context. Item-change notifications under the same binding name drive the
 * on/off state and the stored level. Building the client dictionary rewrites the four label
 * captions according to the mode.
 */
using System.Collections.Generic;
using log4net;
using GaldaVio.Dom.Dynamic;

internal sealed class DynamicPanel : SwitchLevelControl
{
    private static readonly ILog _log = LogManager.GetLogger(typeof(ViewerPanel));

    #region Children primitives
    /// <summary>
    /// Each child is created once in the constructor and also added as an item, so these fields and
    /// the item list refer to the same objects.
    /// </summary>
    private DataField _autoRefreshSetting;
    private DataField _pageIndexSetting;
    private DataField _pageCountSetting;
    private DataField _zoomSetting;
    private DataField _modeSetting;
    private ThemeOptions _headerLabel;
    private ThemeOptions _footerLabel;
    private ThemeOptions _statusLabel;
    private ThemeOptions _helpLabel;
    #endregion Children primitives

    public DynamicPanel()
    {
        // Children are added in this order: the four settings, then the four labels, with mode
        // last. The kind is set between the settings and the labels.
        SetAutoRefreshSetting(new DataField(ResourceStringTable.GetString(-386594712), new BooleanValue(false)));
        AddItem(GetAutoRefreshSetting());
        SetPageIndexSetting(new DataField(ResourceStringTable.GetString(-386594432), new IntValue(0)));
        AddItem(GetPageIndexSetting());
        SetPageCountSetting(new DataField(ResourceStringTable.GetString(-386594381), new IntValue(0)));
        AddItem(GetPageCountSetting());
        SetZoomSetting(new DataField(ResourceStringTable.GetString(-386594395), new IntValue(0)));
        AddItem(GetZoomSetting());
        SetKind(ResourceStringTable.GetString(-386594114));
        SetHeaderLabel(new ThemeOptions(ResourceStringTable.GetString(-386578625)));
        AddItem(GetHeaderLabel());
        SetFooterLabel(new ThemeOptions(ResourceStringTable.GetString(-386568713)));
        AddItem(GetFooterLabel());
        SetStatusLabel(new ThemeOptions(ResourceStringTable.GetString(-386568934)));
        AddItem(GetStatusLabel());
        SetHelpLabel(new ThemeOptions(ResourceStringTable.GetString(-386568947)));
        AddItem(GetHelpLabel());
        SetModeSetting(new DataField(ResourceStringTable.GetString(-386578453), new StringValue(string.Empty)));
        AddItem(GetModeSetting());
    }

    /// <summary>
    /// Returns null when the owner is not a ProxyContext. The callers below call SetIsLocked on the
    /// result directly, so they need an owner of that type.
    /// </summary>
    private ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    #region Child nodes Accessors / Fluent
    internal DataField GetAutoRefreshSetting()
    {
        return _autoRefreshSetting;
    }
    private void SetAutoRefreshSetting(DataField value)
    {
        _autoRefreshSetting = value;
    }

    internal DataField GetPageIndexSetting()
    {
        return _pageIndexSetting;
    }
    private void SetPageIndexSetting(DataField value)
    {
        _pageIndexSetting = value;
    }

    internal DataField GetPageCountSetting()
    {
        return _pageCountSetting;
    }
    private void SetPageCountSetting(DataField value)
    {
        _pageCountSetting = value;
    }

    internal DataField GetZoomSetting()
    {
        return _zoomSetting;
    }
    private void SetZoomSetting(DataField value)
    {
        _zoomSetting = value;
    }

    internal DataField GetModeSetting()
    {
        return _modeSetting;
    }
    /// <summary>
    /// Unlike the other setters this one is internal, so outside code can swap the mode field;
    /// BuildClientDictionary reads whichever field is current.
    /// </summary>
    internal void SetModeSetting(DataField value)
    {
        _modeSetting = value;
    }

    /// <summary>
    /// These typed wrappers read and write the value held in the matching DataField rather than
    /// keeping a separate copy.
    /// </summary>
    internal bool IsAutoRefresh()
    {
        return GetAutoRefreshSetting().GetBoolValue();
    }
    internal void SetAutoRefresh(bool value)
    {
        GetAutoRefreshSetting().SetBoolValue(value);
    }

    internal int GetPageIndex()
    {
        return GetPageIndexSetting().GetIntValue();
    }
    internal void SetPageIndex(int value)
    {
        GetPageIndexSetting().SetIntValue(value);
    }

    internal int GetPageCount()
    {
        return GetPageCountSetting().GetIntValue();
    }
    internal void SetPageCount(int value)
    {
        GetPageCountSetting().SetIntValue(value);
    }

    internal int GetZoom()
    {
        return GetZoomSetting().GetIntValue();
    }
    internal void SetZoom(int value)
    {
        GetZoomSetting().SetIntValue(value);
    }

    internal string GetMode()
    {
        return GetModeSetting().GetStringValue();
    }
    internal void SetMode(string value)
    {
        GetModeSetting().SetStringValue(value);
    }

    internal ThemeOptions GetHeaderLabel()
    {
        return _headerLabel;
    }
    private void SetHeaderLabel(ThemeOptions value)
    {
        _headerLabel = value;
    }

    internal ThemeOptions GetFooterLabel()
    {
        return _footerLabel;
    }
    private void SetFooterLabel(ThemeOptions value)
    {
        _footerLabel = value;
    }

    internal ThemeOptions GetStatusLabel()
    {
        return _statusLabel;
    }
    private void SetStatusLabel(ThemeOptions value)
    {
        _statusLabel = value;
    }

    internal ThemeOptions GetHelpLabel()
    {
        return _helpLabel;
    }
    private void SetHelpLabel(ThemeOptions value)
    {
        _helpLabel = value;
    }
    #endregion Child nodes Accessors / Fluent

    #region Overrides
    /// <summary>
    /// No configuration panel is provided for this control.
    /// </summary>
    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    /// <summary>
    /// Reacts only to ClientScriptCall arguments and returns true for every input, handled or not.
    /// The first script name repeats the data request for the first registration under the binding
    /// name and passes along the script arguments. The second script name clears the lock that
    /// RequestData set.
    /// </summary>
    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        ClientScriptCall call = args as ClientScriptCall;
        if (call != null)
        {
            if (call.GetScriptName() == ResourceStringTable.GetString(-386567426))
            {
                IList<TimedKey> registrations = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594136));
                // With no registration under that name nothing is requested. When several
                // registrations exist, only the first one's key is used.
                if (registrations != null && registrations.Count != 0)
                {
                    ItemCollection items = new ItemCollection(false);
                    ScopedDataRequest request = new ScopedDataRequest(registrations[0].GetKey(), items, owner);
                    request.SetArguments(call.GetScriptArguments());
                    RaiseDataRequest(this, request);
                }
            }
            else if (call.GetScriptName() == ResourceStringTable.GetString(-386567655))
            {
                GetProxyContext().SetIsLocked(false);
            }
        }
        return true;
    }

    /// <summary>
    /// Requests data whatever the state value is, and reports success in every case.
    /// </summary>
    internal override bool HandleActivate(bool state)
    {
        RequestData(state);
        return true;
    }

    /// <summary>
    /// Locks the owning ProxyContext and then raises the same request through both RaiseDataRequest
    /// and RaiseRequest. The lock stays set until a client script call with the unlocking name
    /// reaches Accepts. With no registration, neither the lock nor the request happens.
    /// </summary>
    private void RequestData(bool state)
    {
        IList<TimedKey> registrations = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594136));
        if (registrations != null && registrations.Count != 0)
        {
            GetProxyContext().SetIsLocked(true);
            ItemCollection items = new ItemCollection(false);
            ScopedDataRequest request = new ScopedDataRequest(registrations[0].GetKey(), items, owner);
            RaiseDataRequest(this, request);
            RaiseRequest(this, request);
        }
    }

    /// <summary>
    /// The entry's value must be a DoubleValue. Only a level of exactly 1.0 counts as on, so values
    /// such as 0.999 or 2.0 are off.
    /// </summary>
    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386594136)))
        {
            bool on = false;
            double level = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
            if (level == 1d)
            {
                on = true;
            }
            // State is stored only on the first notification (while unknown) or when on/off flips.
            // For example, a change from 0.3 to 0.6 stays off, so the stored level remains 0.3 and
            // Reset is not called.
            if (IsUnknown() || on != isOn)
            {
                SetUnknown(false);
                GetValueField().SetDoubleValue(level);
                isOn = on;
                Reset();
            }
        }
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        // The base dictionary may already hold the mode key. The mode setting's own value is added
        // only when it doesn't, so a value supplied by the base takes precedence.
        IDictionary<string, object> state = base.BuildClientDictionary(operation);
        if (!state.ContainsKey(ResourceStringTable.GetString(-386578453)))
        {
            state.Add(ResourceStringTable.GetString(-386578453), GetModeSetting().GetStringValue());
        }
        // For the first known mode, the footer copies the header caption and the help label copies
        // the status caption, so they pair up. The second mode sets all four captions separately,
        // and any other mode leaves them unchanged. The captions change after the base dictionary
        // was built.
        if (state[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386578658))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386574088));
            GetFooterLabel().SetCaptionValue(GetHeaderLabel().GetCaptionValue());
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
            GetHelpLabel().SetCaptionValue(GetStatusLabel().GetCaptionValue());
        }
        else if (state[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386569113))
        {
            GetFooterLabel().SetCaptionValue(ResourceStringTable.GetString(-386588954));
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386594309));
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386589164));
            GetHelpLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
        }
        return state;
    }
    #endregion Overrides
}
