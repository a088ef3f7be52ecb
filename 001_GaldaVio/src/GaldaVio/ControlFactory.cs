/*
 * Creates DOM controls by type name. The constructor fills a table from resource-provided names to
 * concrete control types, and CreateControl instantiates the matching type and hands it the
 * settings the factory was built with, so all created controls share one settings object. Names
 * not in the table give null, so callers must handle a null result.
 */
using System;
using System.Collections.Generic;

internal sealed class ControlFactory
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ControlFactory));

    private IProjectSettings _settings;
    /// <summary>
    /// Keys use the default string comparer, so lookups are case-sensitive and ordinal. The table
    /// is filled only in the constructor.
    /// </summary>
    private Dictionary<string, Type> _types = new Dictionary<string, Type>();

    /// <summary>
    /// Dictionary.Add throws ArgumentException if two resource names resolve to the same string, so
    /// each registered name must be distinct. One type may still appear under several names.
    /// </summary>
    internal ControlFactory(IProjectSettings settings)
    {
        _settings = settings;
        _types.Add(ResourceStringTable.GetString(-386567975), typeof(ViewSettings));
        _types.Add(ResourceStringTable.GetString(-386567990), typeof(SelectionControl));
        _types.Add(ResourceStringTable.GetString(-386566390), typeof(DomFlagPanel));
        _types.Add(ResourceStringTable.GetString(-386595526), typeof(GroupControl));
        _types.Add(ResourceStringTable.GetString(-386594610), typeof(DeviceSettings));
        _types.Add(ResourceStringTable.GetString(-386591547), typeof(AlarmSheetControl));
        _types.Add(ResourceStringTable.GetString(-386593911), typeof(ControlPanel));
        _types.Add(ResourceStringTable.GetString(-386594194), typeof(NumericValueBinding));
        _types.Add(ResourceStringTable.GetString(-386595539), typeof(SheetSelectionModel));
        _types.Add(ResourceStringTable.GetString(-386595516), typeof(RecordEditor));
        _types.Add(ResourceStringTable.GetString(-386595461), typeof(SwitchLevelControl));
        _types.Add(ResourceStringTable.GetString(-386595182), typeof(SceneControl));
        _types.Add(ResourceStringTable.GetString(-386589416), typeof(OutputLevelControl));
        _types.Add(ResourceStringTable.GetString(-386595191), typeof(ZoomControl));
        _types.Add(ResourceStringTable.GetString(-386595138), typeof(BrightnessControl));
        _types.Add(ResourceStringTable.GetString(-386595108), typeof(DimmerController));
        _types.Add(ResourceStringTable.GetString(-386595073), typeof(BitmaskToggleModel));
        _types.Add(ResourceStringTable.GetString(-386595300), typeof(DeviceSetupPage));
        _types.Add(ResourceStringTable.GetString(-386595313), typeof(GaugePanel));
        _types.Add(ResourceStringTable.GetString(-386595287), typeof(DimmerControl));
        _types.Add(ResourceStringTable.GetString(-386578909), typeof(PanelBase));
        _types.Add(ResourceStringTable.GetString(-386594078), typeof(IndicatorPanel));
        _types.Add(ResourceStringTable.GetString(-386595256), typeof(DateValueBinding));
        _types.Add(ResourceStringTable.GetString(-386595229), typeof(ClockControl));
        _types.Add(ResourceStringTable.GetString(-386594941), typeof(ReadOnlyPanel));
        _types.Add(ResourceStringTable.GetString(-386594886), typeof(DynamicPanel2));
        _types.Add(ResourceStringTable.GetString(-386594860), typeof(RangeSliderControl2));
        _types.Add(ResourceStringTable.GetString(-386589547), typeof(PushButtonControl));
        _types.Add(ResourceStringTable.GetString(-386594454), typeof(ViewerPanel));
        _types.Add(ResourceStringTable.GetString(-386590064), typeof(InitialViewOperation));
        _types.Add(ResourceStringTable.GetString(-386589102), typeof(SettingsPanel2));
        _types.Add(ResourceStringTable.GetString(-386594831), typeof(LightControl));
        _types.Add(ResourceStringTable.GetString(-386594839), typeof(DimmerControl2));
        _types.Add(ResourceStringTable.GetString(-386595064), typeof(RangeSliderControl));
        _types.Add(ResourceStringTable.GetString(-386595037), typeof(RangeSliderModel));
        _types.Add(ResourceStringTable.GetString(-386589531), typeof(ThresholdSetting));
        _types.Add(ResourceStringTable.GetString(-386571471), typeof(SettingsPanel));
        _types.Add(ResourceStringTable.GetString(-386594729), typeof(ControlPanelModel));
        _types.Add(ResourceStringTable.GetString(-386589497), typeof(TextControl));
        _types.Add(ResourceStringTable.GetString(-386594368), typeof(ClientSubscriptionSession));
        _types.Add(ResourceStringTable.GetString(-386591954), typeof(SliderElement));
        _types.Add(ResourceStringTable.GetString(-386592121), typeof(RetryPolicy));
        _types.Add(ResourceStringTable.GetString(-386594977), typeof(IntervalController));
        _types.Add(ResourceStringTable.GetString(-386594970), typeof(LightColorControl));
        _types.Add(ResourceStringTable.GetString(-386596710), typeof(DynamicPanel));
    }

    /// <summary>
    /// A null typeName throws ArgumentNullException from TryGetValue. An unknown name returns null,
    /// and its warning is written only when warn logging is enabled.
    /// </summary>
    internal ElementNode CreateControl(string typeName)
    {
        ElementNode element = null;
        Type type;
        if (_types.TryGetValue(typeName, out type))
        {
            // Activator.CreateInstance needs a public parameterless constructor on the registered
            // type. The as cast yields null for a type not derived from ElementNode, so
            // SetSettings would then throw NullReferenceException. Every registered type must meet
            // both conditions.
            element = Activator.CreateInstance(type) as ElementNode;
            // Settings are applied after construction, so nothing in a control's constructor can
            // read the settings given here.
            element.SetSettings(_settings);
        }
        else if (log.IsWarnEnabled)
        {
            log.Warn(ResourceStringTable.GetString(-386596722) + typeName);
        }
        return element;
    }
}
