using log4net;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the viewer panel of the visualization.
/// </summary>
internal sealed class ViewerPanel : SwitchLevelControl
{
    private DataField autoRefreshSetting;
    private DataField pageIndexSetting;
    private DataField pageCountSetting;
    private DataField zoomSetting;
    private DataField modeSetting;
    private ThemeOptions headerLabel;
    private ThemeOptions footerLabel;
    private ThemeOptions statusLabel;
    private ThemeOptions helpLabel;

    public ViewerPanel()
    {
        SetHeaderLabel(new ThemeOptions(ResourceStringTable.GetString(-386578625)));
        AddItem(GetHeaderLabel());
        SetFooterLabel(new ThemeOptions(ResourceStringTable.GetString(-386568713)));
        AddItem(GetFooterLabel());
        SetStatusLabel(new ThemeOptions(ResourceStringTable.GetString(-386568934)));
        AddItem(GetStatusLabel());
        SetHelpLabel(new ThemeOptions(ResourceStringTable.GetString(-386568947)));
        AddItem(GetHelpLabel());
        SetAutoRefreshSetting(new DataField(ResourceStringTable.GetString(-386594712), new BooleanValue(false)));
        AddItem(GetAutoRefreshSetting());
        SetPageIndexSetting(new DataField(ResourceStringTable.GetString(-386594432), new IntValue(0)));
        AddItem(GetPageIndexSetting());
        SetPageCountSetting(new DataField(ResourceStringTable.GetString(-386594381), new IntValue(0)));
        AddItem(GetPageCountSetting());
        SetZoomSetting(new DataField(ResourceStringTable.GetString(-386594395), new IntValue(0)));
        AddItem(GetZoomSetting());
        SetModeSetting(new DataField(ResourceStringTable.GetString(-386578453), new StringValue(string.Empty)));
        AddItem(GetModeSetting());
        SetKind(ResourceStringTable.GetString(-386594454));
    }

    private static readonly ILog _logger = LogManager.GetLogger(typeof(ViewerPanel));

    private ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    internal DataField GetAutoRefreshSetting()
    {
        return autoRefreshSetting;
    }

    private void SetAutoRefreshSetting(DataField value)
    {
        autoRefreshSetting = value;
    }

    internal DataField GetPageIndexSetting()
    {
        return pageIndexSetting;
    }

    private void SetPageIndexSetting(DataField value)
    {
        pageIndexSetting = value;
    }

    internal DataField GetPageCountSetting()
    {
        return pageCountSetting;
    }

    private void SetPageCountSetting(DataField value)
    {
        pageCountSetting = value;
    }

    internal DataField GetZoomSetting()
    {
        return zoomSetting;
    }

    private void SetZoomSetting(DataField value)
    {
        zoomSetting = value;
    }

    internal DataField GetModeSetting()
    {
        return modeSetting;
    }

    private void SetModeSetting(DataField value)
    {
        modeSetting = value;
    }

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
        return headerLabel;
    }

    private void SetHeaderLabel(ThemeOptions value)
    {
        headerLabel = value;
    }

    internal ThemeOptions GetFooterLabel()
    {
        return footerLabel;
    }

    private void SetFooterLabel(ThemeOptions value)
    {
        footerLabel = value;
    }

    internal ThemeOptions GetStatusLabel()
    {
        return statusLabel;
    }

    private void SetStatusLabel(ThemeOptions value)
    {
        statusLabel = value;
    }

    internal ThemeOptions GetHelpLabel()
    {
        return helpLabel;
    }

    private void SetHelpLabel(ThemeOptions value)
    {
        helpLabel = value;
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    internal override bool Accepts(Object sender, ValueChangeArgs args)
    {
        ClientScriptCall call = args as ClientScriptCall;
        if (call != null)
        {
            if (call.GetScriptName() == ResourceStringTable.GetString(-386567572))
            {
                IList<TimedKey> registrations = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594171));
                if (registrations != null && registrations.Count != 0)
                {
                    ItemCollection items = new ItemCollection(false);
                    ScopedDataRequest request = new ScopedDataRequest(registrations[0].GetKey(), items, owner);
                    request.SetArguments(call.GetScriptArguments());

                    RaiseDataRequest(this, request);
                }
            }
            else if (call.GetScriptName() == ResourceStringTable.GetString(-386567247))
            {
                GetProxyContext().SetIsLocked(false);
            }
        }
        return true;
    }

    internal override bool HandleActivate(bool state)
    {
        RequestData(state);
        return true;
    }

    private void RequestData(bool state)
    {
        IList<TimedKey> registrations = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594171));
        if (registrations != null && registrations.Count != 0)
        {
            GetProxyContext().SetIsLocked(true);

            ItemCollection items = new ItemCollection(false);
            ScopedDataRequest request = new ScopedDataRequest(registrations[0].GetKey(), items, owner);

            RaiseDataRequest(this, request);

            RaiseRequest(this, request);
        }
    }

    public override void NotifyItemChanged(Object sender, EntryEventArgs args)
    {
        if (ShouldNotify(args, ResourceStringTable.GetString(-386594171)))
        {
            bool on = false;
            double level = ((args.GetItemEntry().GetValue() as DoubleValue).GetValue());
            if (level == 1d)
            {
                on = true;
            }

            if (IsUnknown() || on != isOn)
            {
                SetUnknown(false);
                GetValueField().SetDoubleValue(level);
                isOn = on;
                Reset();
            }
        }
    }

    internal override IDictionary<string, object> BuildClientDictionary(GaldaVio.Dom.Dynamic.ClientDomOperation operation)
    {
        IDictionary<string, object> state = base.BuildClientDictionary(operation);
        if (!state.ContainsKey(ResourceStringTable.GetString(-386578453)))
        {
            state.Add(ResourceStringTable.GetString(-386578453), GetModeSetting().GetStringValue());
        }

        if (state[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386578658))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386574088));
            GetFooterLabel().SetCaptionValue(GetHeaderLabel().GetCaptionValue());
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
            GetHelpLabel().SetCaptionValue(GetStatusLabel().GetCaptionValue());
        }
        else if (state[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386569113))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386594309));
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386589164));
            GetFooterLabel().SetCaptionValue(ResourceStringTable.GetString(-386588954));
            GetHelpLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
        }
        return state;
    }
}
