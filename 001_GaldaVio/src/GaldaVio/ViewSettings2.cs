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
    /// The subtitle field.
    /// </summary>
    private DataField subtitleField;

    /// <summary>
    /// The page size field.
    /// </summary>
    private DataField pageSizeField;

    /// <summary>
    /// The sort field.
    /// </summary>
    private DataField sortField;

    /// <summary>
    /// The rows field.
    /// </summary>
    private DataField rowsField;

    /// <summary>
    /// The filter field.
    /// </summary>
    private DataField filterField;

    /// <summary>
    /// The tag field.
    /// </summary>
    private DataField tagField;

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
        SetName(name);
        SetTitleField(new DataField(ResourceStringTable.GetString(-386578909), new StringValue()));
        AddItem(GetTitleField());
        SetSubtitleField(new DataField(ResourceStringTable.GetString(-386566792), new StringValue()));
        AddItem(GetSubtitleField());
        SetPageSizeField(new DataField(ResourceStringTable.GetString(-386566813), new IntValue(24)));
        AddItem(GetPageSizeField());
        SetSortField(new DataField(ResourceStringTable.GetString(-386578596), new StringValue(ResourceStringTable.GetString(-386566802))));
        AddItem(GetSortField());
        SetRowsField(new DataField(ResourceStringTable.GetString(-386567100), new IntValue(255)));
        AddItem(GetRowsField());
        SetFilterField(new DataField(ResourceStringTable.GetString(-386567124), new StringValue(ResourceStringTable.GetString(-386578055))));
        AddItem(GetFilterField());
        SetTagField(DataField.CreateWithDefinition(ResourceStringTable.GetString(-386566500), DefaultSettings.GetDefault()));
        AddItem(GetTagField());
    }

    internal DataField GetTitleField()
    {
        return titleField;
    }

    private void SetTitleField(DataField value)
    {
        titleField = value;
    }

    internal DataField GetSubtitleField()
    {
        return subtitleField;
    }

    private void SetSubtitleField(DataField value)
    {
        subtitleField = value;
    }

    internal DataField GetPageSizeField()
    {
        return pageSizeField;
    }

    private void SetPageSizeField(DataField value)
    {
        pageSizeField = value;
    }

    internal DataField GetSortField()
    {
        return sortField;
    }

    private void SetSortField(DataField value)
    {
        sortField = value;
    }

    internal DataField GetRowsField()
    {
        return rowsField;
    }

    private void SetRowsField(DataField value)
    {
        rowsField = value;
    }

    internal DataField GetFilterField()
    {
        return filterField;
    }

    private void SetFilterField(DataField value)
    {
        filterField = value;
    }

    internal DataField GetTagField()
    {
        return tagField;
    }

    private void SetTagField(DataField value)
    {
        tagField = value;
    }

    internal string TitleText()
    {
        return GetTitleField().GetStringValue();
    }

    internal void SetTitleText(string value)
    {
        GetTitleField().SetStringValue(value);
    }

    internal string SubtitleText()
    {
        return GetSubtitleField().GetStringValue();
    }

    internal void SetSubtitleText(string value)
    {
        GetSubtitleField().SetStringValue(value);
    }

    internal int PageSize()
    {
        return GetPageSizeField().GetIntValue();
    }

    internal void SetPageSize(int value)
    {
        GetPageSizeField().SetIntValue(value);
    }

    internal string SortText()
    {
        return GetSortField().GetStringValue();
    }

    internal void SetSortText(string value)
    {
        GetSortField().SetStringValue(value);
    }

    internal int Rows()
    {
        return GetRowsField().GetIntValue();
    }

    internal void SetRows(int value)
    {
        GetRowsField().SetIntValue(value);
    }

    internal string FilterText()
    {
        return GetFilterField().GetStringValue();
    }

    internal void SetFilterText(string value)
    {
        GetFilterField().SetStringValue(value);
    }

    internal int Tag()
    {
        return GetTagField().GetIntValue();
    }

    internal void SetTag(int value)
    {
        GetTagField().SetIntValue(value);
    }

    /// <summary>
    /// Assigns the title text.
    /// </summary>
    /// <param name="value">The new title.</param>
    internal virtual void AssignTitle(string value)
    {
        GetTitleField().SetStringValue(value);
    }
}
