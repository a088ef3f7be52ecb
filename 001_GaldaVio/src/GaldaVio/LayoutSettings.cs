using System;

internal sealed class LayoutSettings : LifecycleNode
{
    #region children pimitives
    private DataField _modeField;
    private BlankRecord _blankField;
    private ItemCollection _recordsField;
    private DataField _minimumField;
    private DataField _maximumField;
    #endregion children pimitives

    public LayoutSettings() : this(String.Empty)
    {

    }
    internal LayoutSettings(string name)
    {
        SetName(name);

        #region children pimitives
        SetModeField(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386565165), LayoutModes.GetInstance()));
        AddItem(GetModeField());
        SetBlankField(new BlankRecord(ResourceStringTable.GetString(-386580093)));
        AddItem(GetSourceField());
        SetRecordsField(new ItemCollection(false));
        GetSettingsField().SetName(ResourceStringTable.GetString(-386580040));
        AddItem(GetSettingsField());
        SetMinimumField(new DataField(ResourceStringTable.GetString(-386566264), new DoubleValue(double.NaN)));
        AddItem(GetRatioField());
        SetMaximumField(new DataField(ResourceStringTable.GetString(-386566217), new DoubleValue(double.NaN)));
        AddItem(GetMarginField());
        #endregion children pimitives
    }

    #region Child nodes Accessors / Fluent
    internal DataField GetModeField()
    {
        return _modeField;
    }
    private void SetModeField(DataField value)
    {
        _modeField = value;
    }

    internal BlankRecord GetSourceField()
    {
        return _blankField;
    }
    private void SetBlankField(BlankRecord value)
    {
        _blankField = value;
    }

    internal ItemCollection GetSettingsField()
    {
        return _recordsField;
    }
    private void SetRecordsField(ItemCollection value)
    {
        _recordsField = value;
    }

    internal DataField GetRatioField()
    {
        return _minimumField;
    }
    private void SetMinimumField(DataField value)
    {
        _minimumField = value;
    }

    internal DataField GetMarginField()
    {
        return _maximumField;
    }
    private void SetMaximumField(DataField value)
    {
        _maximumField = value;
    }

    internal int GetMode()
    {
        return GetModeField().GetIntValue();
    }
    internal void SetMode(int value)
    {
        GetModeField().SetIntValue(value);
    }

    internal double GetRatio()
    {
        return GetRatioField().GetDoubleValue();
    }
    internal double GetMargin()
    {
        return GetMarginField().GetDoubleValue();
    }
    #endregion Child nodes Accessors / Fluent

    #region Overrides
    public override void SetSettings(IProjectSettings settings)
    {
        base.SetSettings(settings);
        GetSourceField().SetSettings(settings);
    }
    #endregion Overrides

    internal sealed class LayoutModes : CodeNameMap
    {
        private static readonly LayoutModes _instance = new LayoutModes();

        internal LayoutModes()
        {
            AddEntry(0, ResourceStringTable.GetString(-386566551));
            AddEntry(1, ResourceStringTable.GetString(-386566250));
            SetSelectedCode(0);
        }

        internal static LayoutModes GetInstance()
        {
            return _instance;
        }
    }
}
