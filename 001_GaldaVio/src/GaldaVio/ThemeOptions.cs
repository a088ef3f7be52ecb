/*
 * Defines a named options node with five child DataFields: caption, label and tooltip strings
 * starting empty, an opacity integer starting at 255, and a priority integer starting at 0. The
 * constructor creates each field and adds it as an item once, and the value accessors read and
 * write through those fields. The three string fields get an empty note, while priority gets its
 * note from the resource table.
 */
using System;

internal sealed class ThemeOptions : DomOperationDefaults
{
    #region children pimitives
    private DataField _captionField;
    private DataField _opacityField;
    private DataField _labelField;
    private DataField _tooltipField;
    private DataField _priorityField;
    #endregion children pimitives

    /// <summary>
    /// The parameterless form gives the node an empty name.
    /// </summary>
    public ThemeOptions() : this(String.Empty)
    {
    }

    /// <summary>
    /// The name is set before any child is added. Fields are added in the order caption, opacity,
    /// label, tooltip, priority.
    /// </summary>
    public ThemeOptions(string name)
    {
        SetName(name);
        SetCaptionField(new DataField(ResourceStringTable.GetString(-386578596), new StringValue(string.Empty)));
        GetCaptionField().SetNote(string.Empty);
        AddItem(GetCaptionField());
        SetOpacityField(new DataField(ResourceStringTable.GetString(-386567100), new IntValue(255)));
        AddItem(GetOpacityField());
        SetLabelField(new DataField(ResourceStringTable.GetString(-386578589), new StringValue(string.Empty)));
        GetLabelField().SetNote(string.Empty);
        AddItem(GetLabelField());
        SetTooltipField(new DataField(ResourceStringTable.GetString(-386580333), new StringValue(string.Empty)));
        GetTooltipField().SetNote(string.Empty);
        AddItem(GetTooltipField());
        SetPriorityField(new DataField(ResourceStringTable.GetString(-386567056), new IntValue(0)));
        GetPriorityField().SetNote(ResourceStringTable.GetString(-386572365));
        AddItem(GetPriorityField());
    }

    #region Child nodes Accessors / Fluent
    internal DataField GetCaptionField()
    {
        return _captionField;
    }
    private void SetCaptionField(DataField value)
    {
        _captionField = value;
    }

    internal DataField GetOpacityField()
    {
        return _opacityField;
    }
    private void SetOpacityField(DataField value)
    {
        _opacityField = value;
    }

    internal DataField GetLabelField()
    {
        return _labelField;
    }
    private void SetLabelField(DataField value)
    {
        _labelField = value;
    }

    internal DataField GetTooltipField()
    {
        return _tooltipField;
    }
    private void SetTooltipField(DataField value)
    {
        _tooltipField = value;
    }

    internal DataField GetPriorityField()
    {
        return _priorityField;
    }
    private void SetPriorityField(DataField value)
    {
        _priorityField = value;
    }

    /// <summary>
    /// The value accessors go through the DataField objects, so a change made here is seen by
    /// anything else holding the same field, such as the captions DynamicPanel sets.
    /// </summary>
    internal string GetCaptionValue()
    {
        return GetCaptionField().GetStringValue();
    }
    internal void SetCaptionValue(string value)
    {
        GetCaptionField().SetStringValue(value);
    }

    /// <summary>
    /// No range check is applied here, so any int, including values outside 0 to 255, is stored as
    /// given.
    /// </summary>
    internal int GetOpacityValue()
    {
        return GetOpacityField().GetIntValue();
    }
    internal void SetOpacityValue(int value)
    {
        GetOpacityField().SetIntValue(value);
    }

    internal string GetLabelValue()
    {
        return GetLabelField().GetStringValue();
    }
    internal void SetLabelValue(string value)
    {
        GetLabelField().SetStringValue(value);
    }

    internal string GetTooltipValue()
    {
        return GetTooltipField().GetStringValue();
    }
    internal void SetTooltipValue(string value)
    {
        GetTooltipField().SetStringValue(value);
    }

    internal int GetPriorityValue()
    {
        return GetPriorityField().GetIntValue();
    }
    internal void SetPriorityValue(int value)
    {
        GetPriorityField().SetIntValue(value);
    }
    #endregion Child nodes Accessors / Fluent
}
