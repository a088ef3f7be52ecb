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

    public ThemeOptions() : this(String.Empty)
    {
    }

    public ThemeOptions(string name)
    {
        SetName(name);
        SetCaptionField(new DataField(ResourceStringTable.GetString(-386578596), new StringValue(string.Empty)));
        GetCaption2().SetNote(string.Empty);
        AddItem(GetCaption2());
        SetOpacityField(new DataField(ResourceStringTable.GetString(-386567100), new IntValue(255)));
        AddItem(GetOpacity());
        SetLabelField(new DataField(ResourceStringTable.GetString(-386578589), new StringValue(string.Empty)));
        GetLabel2().SetNote(string.Empty);
        AddItem(GetLabel2());
        SetTooltipField(new DataField(ResourceStringTable.GetString(-386580333), new StringValue(string.Empty)));
        GetTooltip().SetNote(string.Empty);
        AddItem(GetTooltip());
        SetPriorityField(new DataField(ResourceStringTable.GetString(-386567056), new IntValue(0)));
        GetPriority().SetNote(ResourceStringTable.GetString(-386572365));
        AddItem(GetPriority());
    }

    #region Child nodes Accessors / Fluent
    internal DataField GetCaption2()
    {
        return _captionField;
    }
    private void SetCaptionField(DataField value)
    {
        _captionField = value;
    }

    internal DataField GetOpacity()
    {
        return _opacityField;
    }
    private void SetOpacityField(DataField value)
    {
        _opacityField = value;
    }

    internal DataField GetLabel2()
    {
        return _labelField;
    }
    private void SetLabelField(DataField value)
    {
        _labelField = value;
    }

    internal DataField GetTooltip()
    {
        return _tooltipField;
    }
    private void SetTooltipField(DataField value)
    {
        _tooltipField = value;
    }

    internal DataField GetPriority()
    {
        return _priorityField;
    }
    private void SetPriorityField(DataField value)
    {
        _priorityField = value;
    }

    internal string GetCaptionValue()
    {
        return GetCaption2().GetStringValue();
    }
    internal void SetCaptionValue(string value)
    {
        GetCaption2().SetStringValue(value);
    }

    internal int GetOpacityValue()
    {
        return GetOpacity().GetIntValue();
    }
    internal void SetOpacityValue(int value)
    {
        GetOpacity().SetIntValue(value);
    }

    internal string GetLabelValue()
    {
        return GetLabel2().GetStringValue();
    }
    internal void SetLabelValue(string value)
    {
        GetLabel2().SetStringValue(value);
    }

    internal string GetTooltipValue()
    {
        return GetTooltip().GetStringValue();
    }
    internal void SetTooltipValue(string value)
    {
        GetTooltip().SetStringValue(value);
    }

    internal int GetPriorityValue()
    {
        return GetPriority().GetIntValue();
    }
    internal void SetPriorityValue(int value)
    {
        GetPriority().SetIntValue(value);
    }
    #endregion Child nodes Accessors / Fluent
}
