/// <summary>
/// The view settings of a panel.
/// </summary>
internal class ViewSettings2 : DomOperationDefaults
{
    /// <summary>
    /// The title field.
    /// </summary>
    private DataField titleField;

    /// <summary>
    /// The resource field.
    /// </summary>
    private DataField resourceField;

    /// <summary>
    /// The page size field.
    /// </summary>
    private DataField pageSizeField;

    /// <summary>
    /// The caption field.
    /// </summary>
    private DataField captionField;

    /// <summary>
    /// The alpha field.
    /// </summary>
    private DataField alphaField;

    /// <summary>
    /// The format field.
    /// </summary>
    private DataField formatField;

    /// <summary>
    /// The alignment field.
    /// </summary>
    private DataField alignmentField;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ViewSettings2()
        : this(string.Empty)
    {
    }

    /// <summary>
    /// Constructor with name.
    /// </summary>
    /// <param name="name">The name of the settings.</param>
    public ViewSettings2(string name)
    {
        // The parameterless constructor calls this one with string.Empty, so every instance gets a
        // name set before any field is added.
        SetName(name);
        // Each field is created and then registered through AddItem, so the object these settings
        // hold as a child is the same one the getter returns. A value written later through
        // SetTitleText or AssignTitle therefore lands in that registered child.
        SetTitleField(new DataField(ResourceStringTable.GetString(-386578909), new StringValue()));
        AddItem(GetTitleField());
        SetResourceField(new DataField(ResourceStringTable.GetString(-386566792), new StringValue()));
        AddItem(GetResourceField());
        // The page size starts as an int value of 24. PageSize() returns it until SetPageSize
        // writes another value.
        SetPageSizeField(new DataField(ResourceStringTable.GetString(-386566813), new IntValue(24)));
        AddItem(GetPageSizeField());
        // The caption and format fields start from resource strings rather than empty text. This
        // differs from the title and resource fields, which start from an empty StringValue.
        SetCaptionField(new DataField(ResourceStringTable.GetString(-386578596), new StringValue(ResourceStringTable.GetString(-386566802))));
        AddItem(GetCaptionField());
        // The alpha field starts as an int value of 255. Alpha() returns it until SetAlpha writes
        // another value.
        SetAlphaField(new DataField(ResourceStringTable.GetString(-386567100), new IntValue(255)));
        AddItem(GetAlphaField());
        SetFormatField(new DataField(ResourceStringTable.GetString(-386567124), new StringValue(ResourceStringTable.GetString(-386578055))));
        AddItem(GetFormatField());
        // Unlike the other fields, alignment is built through CreateWithDefinition from
        // DefaultSettings.GetDefault() instead of an explicit initial value. Alignment() reads it
        // as an int.
        SetAlignmentField(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386566500), DefaultSettings.GetDefault()));
        AddItem(GetAlignmentField());
    }

    internal DataField GetTitleField()
    {
        return titleField;
    }

    /// <summary>
    /// Like the other field setters, this one is private and only the constructor calls it. The
    /// field reference is therefore fixed after construction, and the text and number accessors
    /// below read and write through it.
    /// </summary>
    private void SetTitleField(DataField value)
    {
        titleField = value;
    }

    internal DataField GetResourceField()
    {
        return resourceField;
    }

    private void SetResourceField(DataField value)
    {
        resourceField = value;
    }

    internal DataField GetPageSizeField()
    {
        return pageSizeField;
    }

    private void SetPageSizeField(DataField value)
    {
        pageSizeField = value;
    }

    internal DataField GetCaptionField()
    {
        return captionField;
    }

    private void SetCaptionField(DataField value)
    {
        captionField = value;
    }

    internal DataField GetAlphaField()
    {
        return alphaField;
    }

    private void SetAlphaField(DataField value)
    {
        alphaField = value;
    }

    internal DataField GetFormatField()
    {
        return formatField;
    }

    private void SetFormatField(DataField value)
    {
        formatField = value;
    }

    internal DataField GetAlignmentField()
    {
        return alignmentField;
    }

    private void SetAlignmentField(DataField value)
    {
        alignmentField = value;
    }

    internal string TitleText()
    {
        // This reads through the registered field, so it returns whatever SetTitleText or
        // AssignTitle stored last. GaugePanel.ApplyTitle, for instance, sets the title here before
        // merging these settings into its header.
        return GetTitleField().GetStringValue();
    }

    internal void SetTitleText(string value)
    {
        // SetTitleText is not virtual and writes the field directly. Callers of it never pass
        // through an override of AssignTitle.
        GetTitleField().SetStringValue(value);
    }

    internal string ResourceText()
    {
        return GetResourceField().GetStringValue();
    }

    internal void SetResourceText(string value)
    {
        GetResourceField().SetStringValue(value);
    }

    internal int PageSize()
    {
        return GetPageSizeField().GetIntValue();
    }

    internal void SetPageSize(int value)
    {
        GetPageSizeField().SetIntValue(value);
    }

    internal string CaptionText()
    {
        return GetCaptionField().GetStringValue();
    }

    internal void SetCaptionText(string value)
    {
        GetCaptionField().SetStringValue(value);
    }

    internal int Alpha()
    {
        return GetAlphaField().GetIntValue();
    }

    internal void SetAlpha(int value)
    {
        GetAlphaField().SetIntValue(value);
    }

    internal string FormatText()
    {
        return GetFormatField().GetStringValue();
    }

    internal void SetFormatText(string value)
    {
        GetFormatField().SetStringValue(value);
    }

    internal int Alignment()
    {
        return GetAlignmentField().GetIntValue();
    }

    internal void SetAlignment(int value)
    {
        GetAlignmentField().SetIntValue(value);
    }

    /// <summary>
    /// Assigns the title text.
    /// </summary>
    /// <param name="value">The new title.</param>
    internal virtual void AssignTitle(string value)
    {
        // The base version writes the same field as SetTitleText. Only code calling AssignTitle
        // sees the behaviour of a subclass that overrides it.
        GetTitleField().SetStringValue(value);
    }
}
