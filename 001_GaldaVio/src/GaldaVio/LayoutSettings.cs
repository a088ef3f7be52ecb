/*
 * Defines a named node whose child items hold layout options. These are a mode chosen from a
 * two-entry code-name map, a blank record, an empty records collection, and minimum and maximum
 * doubles. The constructor creates and adds each child once, and the accessors read the typed
 * values back from those fields. Settings given to the node are also passed on to the blank
 * record.
 */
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

    /// <summary>
    /// The parameterless form gives the node an empty name.
    /// </summary>
    public LayoutSettings() : this(String.Empty)
    {

    }
    internal LayoutSettings(string name)
    {
        SetName(name);

        #region children pimitives
        // Every instance passes the same static LayoutModes object as the mode field's definition.
        SetModeField(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386565165), LayoutModes.GetInstance()));
        AddItem(GetModeField());
        SetBlankField(new BlankRecord(ResourceStringTable.GetString(-386580093)));
        AddItem(GetBlankField());
        SetRecordsField(new ItemCollection(false));
        GetRecordsField().SetName(ResourceStringTable.GetString(-386580040));
        AddItem(GetRecordsField());
        // Minimum and maximum start as NaN. Every ordered comparison with NaN is false until
        // another value is stored, and this class offers no setter for them.
        SetMinimumField(new DataField(ResourceStringTable.GetString(-386566264), new DoubleValue(double.NaN)));
        AddItem(GetMinimumField());
        SetMaximumField(new DataField(ResourceStringTable.GetString(-386566217), new DoubleValue(double.NaN)));
        AddItem(GetMaximumField());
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

    internal BlankRecord GetBlankField()
    {
        return _blankField;
    }
    private void SetBlankField(BlankRecord value)
    {
        _blankField = value;
    }

    internal ItemCollection GetRecordsField()
    {
        return _recordsField;
    }
    private void SetRecordsField(ItemCollection value)
    {
        _recordsField = value;
    }

    internal DataField GetMinimumField()
    {
        return _minimumField;
    }
    private void SetMinimumField(DataField value)
    {
        _minimumField = value;
    }

    internal DataField GetMaximumField()
    {
        return _maximumField;
    }
    private void SetMaximumField(DataField value)
    {
        _maximumField = value;
    }

    /// <summary>
    /// The mode is an integer code from LayoutModes; the codes defined below are 0 and 1.
    /// </summary>
    internal int GetMode()
    {
        return GetModeField().GetIntValue();
    }
    internal void SetMode(int value)
    {
        GetModeField().SetIntValue(value);
    }

    internal double GetMinimum()
    {
        return GetMinimumField().GetDoubleValue();
    }
    internal double GetMaximum()
    {
        return GetMaximumField().GetDoubleValue();
    }
    #endregion Child nodes Accessors / Fluent

    #region Overrides
    /// <summary>
    /// The base call runs first, and then the blank record receives the same settings object.
    /// </summary>
    public override void SetSettings(IProjectSettings settings)
    {
        base.SetSettings(settings);
        GetBlankField().SetSettings(settings);
    }
    #endregion Overrides

    /// <summary>
    /// Code-name map with codes 0 and 1, with code 0 selected at construction. One shared instance
    /// is held in a static field and returned by GetInstance.
    /// </summary>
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
