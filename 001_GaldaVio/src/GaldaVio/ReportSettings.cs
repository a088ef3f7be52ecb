/// <summary>
/// Groups five report settings on a DomOperationDefaults object: three integer counts starting at
/// 0, and a caption and a format string, each with a resource-provided default. Each setting lives
/// in its own DataField added as an item. The typed getters and setters read and write the value
/// inside that field and keep no value of their own.
/// </summary>
internal sealed class ReportSettings : DomOperationDefaults
{
    private DataField _primaryCount;
    private DataField _secondaryCount;
    private DataField _tertiaryCount;
    private DataField _caption;
    private DataField _format;

    public ReportSettings() : this(string.Empty)
    {
    }

    public ReportSettings(string name)
    {
        // The fields are created and added as items in this order: secondary, tertiary, primary,
        // caption, format.
        SetName(name);
        SetSecondaryCountSetting(new DataField(ResourceStringTable.GetString(-386567146), new IntValue(0)));
        AddItem(GetSecondaryCountSetting());
        SetTertiaryCountSetting(new DataField(ResourceStringTable.GetString(-386567157), new IntValue(0)));
        AddItem(GetTertiaryCountSetting());
        SetPrimaryCountSetting(new DataField(ResourceStringTable.GetString(-386567136), new IntValue(0)));
        AddItem(GetPrimaryCountSetting());
        // The caption default uses the same resource id as the fallback in
        // AppConfiguration.GetUpdatedBy.
        SetCaptionSetting(new DataField(ResourceStringTable.GetString(-386578596), new StringValue(ResourceStringTable.GetString(-386574088))));
        AddItem(GetCaptionSetting());
        SetFormatSetting(new DataField(ResourceStringTable.GetString(-386567124), new StringValue(ResourceStringTable.GetString(-386567080))));
        AddItem(GetFormatSetting());
    }

    internal DataField GetPrimaryCountSetting()
    {
        return _primaryCount;
    }

    /// <summary>
    /// The field setters are private, so the DataField objects are fixed at construction and only
    /// their values change through the typed accessors.
    /// </summary>
    private void SetPrimaryCountSetting(DataField value)
    {
        _primaryCount = value;
    }

    internal DataField GetSecondaryCountSetting()
    {
        return _secondaryCount;
    }

    private void SetSecondaryCountSetting(DataField value)
    {
        _secondaryCount = value;
    }

    internal DataField GetTertiaryCountSetting()
    {
        return _tertiaryCount;
    }

    private void SetTertiaryCountSetting(DataField value)
    {
        _tertiaryCount = value;
    }

    internal DataField GetCaptionSetting()
    {
        return _caption;
    }

    private void SetCaptionSetting(DataField value)
    {
        _caption = value;
    }

    internal DataField GetFormatSetting()
    {
        return _format;
    }

    private void SetFormatSetting(DataField value)
    {
        _format = value;
    }

    /// <summary>
    /// Each typed accessor goes through its DataField on every call and stores nothing locally.
    /// </summary>
    internal int GetPrimaryCount()
    {
        return GetPrimaryCountSetting().GetIntValue();
    }

    internal void SetPrimaryCount(int value)
    {
        GetPrimaryCountSetting().SetIntValue(value);
    }

    internal int GetSecondaryCount()
    {
        return GetSecondaryCountSetting().GetIntValue();
    }

    internal void SetSecondaryCount(int value)
    {
        GetSecondaryCountSetting().SetIntValue(value);
    }

    internal int GetTertiaryCount()
    {
        return GetTertiaryCountSetting().GetIntValue();
    }

    internal void SetTertiaryCount(int value)
    {
        GetTertiaryCountSetting().SetIntValue(value);
    }

    internal string GetCaptionValue()
    {
        return GetCaptionSetting().GetStringValue();
    }

    internal void SetCaptionValue(string value)
    {
        GetCaptionSetting().SetStringValue(value);
    }

    internal string GetFormat()
    {
        return GetFormatSetting().GetStringValue();
    }

    internal void SetFormat(string value)
    {
        GetFormatSetting().SetStringValue(value);
    }
}
