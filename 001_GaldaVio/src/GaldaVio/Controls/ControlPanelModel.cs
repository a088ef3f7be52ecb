using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A panel control: it shows its value in every display part and has the window settings of a panel
/// (auto refresh, mirror, grid and window size, in page units).
/// </summary>
internal class ControlPanelModel : ControlBase
{
    private DataField autoRefreshDelay;
    private DataField autoRefreshPeriod;
    private DataField mirrorOffset;
    private DataField mirrorLimit;
    private DataField gridSize;
    private DataField windowWidth;
    private DataField windowHeight;

    public ControlPanelModel()
    {
        autoRefreshDelay = new DataField(ResourceStringTable.GetString(-386500720), new IntValue(0));
        AddItem(autoRefreshDelay);
        autoRefreshPeriod = new DataField(ResourceStringTable.GetString(-386500721), new IntValue(0));
        AddItem(autoRefreshPeriod);
        mirrorOffset = new DataField(ResourceStringTable.GetString(-386500722), new IntValue(0));
        AddItem(mirrorOffset);
        mirrorLimit = new DataField(ResourceStringTable.GetString(-386500723), new IntValue(0));
        AddItem(mirrorLimit);
        gridSize = new DataField(ResourceStringTable.GetString(-386500724), new IntValue(0));
        AddItem(gridSize);
        windowWidth = new DataField(ResourceStringTable.GetString(-386500725), new IntValue(0));
        AddItem(windowWidth);
        windowHeight = new DataField(ResourceStringTable.GetString(-386500726), new IntValue(0));
        AddItem(windowHeight);
        SetKind(ResourceStringTable.GetString(-386594729));
    }

    internal DataField AutoRefreshDelaySetting()
    {
        return autoRefreshDelay;
    }

    internal DataField AutoRefreshPeriodSetting()
    {
        return autoRefreshPeriod;
    }

    internal DataField MirrorOffsetSetting()
    {
        return mirrorOffset;
    }

    internal DataField MirrorLimitSetting()
    {
        return mirrorLimit;
    }

    internal DataField GridSizeSetting()
    {
        return gridSize;
    }

    internal DataField WindowWidthSetting()
    {
        return windowWidth;
    }

    internal DataField WindowHeightSetting()
    {
        return windowHeight;
    }

    /// <summary>
    /// Shows the value in every display part, or "no value yet".
    /// </summary>
    internal override void Reset()
    {
        base.Reset();
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        ApplyDoubleToAll(ResourceStringTable.GetString(-386590647), GetValueField().GetDoubleValue());
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(autoRefreshDelay.GetName(), autoRefreshDelay.GetIntValue());
        dictionary.Add(autoRefreshPeriod.GetName(), autoRefreshPeriod.GetIntValue());
        dictionary.Add(mirrorOffset.GetName(), mirrorOffset.GetIntValue());
        dictionary.Add(mirrorLimit.GetName(), mirrorLimit.GetIntValue());
        dictionary.Add(gridSize.GetName(), gridSize.GetIntValue());
        dictionary.Add(windowWidth.GetName(), windowWidth.GetIntValue());
        dictionary.Add(windowHeight.GetName(), windowHeight.GetIntValue());
        return dictionary;
    }
}
