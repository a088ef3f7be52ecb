using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

/// <summary>
/// Holds the viewer panel of the visualization.
/// </summary>
internal sealed class ViewerPanel : SwitchLevelControl
{
    private DataField autoRefreshSetting;
    private DataField pageIndexSetting;
    private DataField pageCountSetting;
    private DataField zoomSetting;
    private DataField titleSetting;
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
        SetTitleSetting(new DataField(ResourceStringTable.GetString(-386578453), new StringValue(string.Empty)));
        AddItem(GetTitleSetting());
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

    internal DataField GetTitleSetting()
    {
        return titleSetting;
    }

    private void SetTitleSetting(DataField value)
    {
        titleSetting = value;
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

    internal string GetTitle()
    {
        return GetTitleSetting().GetStringValue();
    }

    internal void SetTitle(string value)
    {
        GetTitleSetting().SetStringValue(value);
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

    internal override bool Accepts(Object sender, ValueChangeArgs eup)
    {
        ClientScriptCall entry = eup as ClientScriptCall;
        if (entry != null)
        {
            if (entry.GetScriptName() == ResourceStringTable.GetString(-386567572))
            {
                IList<TimedKey> dynamicScreenContainers = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594171));
                if (dynamicScreenContainers != null && dynamicScreenContainers.Count != 0)
                {
                    ItemCollection project = new ItemCollection(false);
                    ScopedDataRequest screen = new ScopedDataRequest(dynamicScreenContainers[0].GetKey(), project, owner);
                    screen.SetArguments(entry.GetScriptArguments());

                    RaiseDataRequest(this, screen);
                }
            }
            else if (entry.GetScriptName() == ResourceStringTable.GetString(-386567247))
            {
                GetProxyContext().SetIsLocked(false);
            }
        }
        return true;
    }

    internal override bool ResolveFlag(bool prevChildMarkedForDelete)
    {
        esVDP_VisUpdated_Touches_ChangeInterface(prevChildMarkedForDelete);
        return true;
    }

    private void esVDP_VisUpdated_Touches_ChangeInterface(bool existingTouchesTimeout)
    {
        IList<TimedKey> dynamicScreenContainers = BindingRegistry.GetRegistrations(ResourceStringTable.GetString(-386594171));
        if (dynamicScreenContainers != null && dynamicScreenContainers.Count != 0)
        {
            GetProxyContext().SetIsLocked(true);

            ItemCollection project = new ItemCollection(false);
            ScopedDataRequest screen = new ScopedDataRequest(dynamicScreenContainers[0].GetKey(), project, owner);

            RaiseDataRequest(this, screen);

            RaiseContextChanged(this, screen);
        }
    }

    public override void NotifyItemChanged(Object sender, EntryEventArgs ee)
    {
        if (ShouldNotify(ee, ResourceStringTable.GetString(-386594171)))
        {
            bool tmp = false;
            double holderValue = ((ee.GetItemEntry().GetValue() as DoubleValue).GetValue());
            if (holderValue == 1d)
            {
                tmp = true;
            }

            if (IsUnknown() || tmp != isOn)
            {
                SetUnknown(false);
                GetValueField().SetDoubleValue(holderValue);
                isOn = tmp;
                Reset();
            }
        }
    }

    internal override IDictionary<string, object> BuildClientDictionary(GaldaVio.Dom.Dynamic.ClientDomOperation clientDomOperation)
    {
        IDictionary<string, object> synchronizationOptions = base.BuildClientDictionary(clientDomOperation);
        if (!synchronizationOptions.ContainsKey(ResourceStringTable.GetString(-386578453)))
        {
            synchronizationOptions.Add(ResourceStringTable.GetString(-386578453), GetTitleSetting().GetStringValue());
        }

        if (synchronizationOptions[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386578658))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386574088));
            GetFooterLabel().SetCaptionValue(GetHeaderLabel().GetCaptionValue());
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
            GetHelpLabel().SetCaptionValue(GetStatusLabel().GetCaptionValue());
        }
        else if (synchronizationOptions[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386569113))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386594309));
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386589164));
            GetFooterLabel().SetCaptionValue(ResourceStringTable.GetString(-386588954));
            GetHelpLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
        }
        return synchronizationOptions;
    }
}
