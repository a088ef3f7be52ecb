/// <summary>
/// Holds the properties of a text style.
/// </summary>
internal sealed class TextStyle : DomOperationDefaults
{
    /// <summary>
    /// Each field holds the same DataField instance that the constructor also registers with the
    /// base class through AddItem, so the typed getters and setters below read and change the
    /// registered items.
    /// </summary>
    private DataField descriptionSetting;
    private DataField titleSetting;
    private DataField opacitySetting;

    /// <summary>
    /// Creates a style whose name is the empty string.
    /// </summary>
    public TextStyle() : this(string.Empty)
    {

    }

    public TextStyle(string id)
    {
        // Items are registered in the order title, description, opacity. The title starts from a
        // string-table default, the description from an empty StringValue and the opacity from
        // 255.
        SetName(id);
        SetTitleSetting(new DataField(ResourceStringTable.GetString(-386566835), new StringValue(ResourceStringTable.GetString(-386576639))));
        AddItem(GetTitleSetting());
        SetDescriptionSetting(new DataField(ResourceStringTable.GetString(-386574725), new StringValue()));
        AddItem(GetDescriptionSetting());
        SetOpacitySetting(new DataField(ResourceStringTable.GetString(-386567100), new IntValue(255)));
        AddItem(GetOpacitySetting());
    }

    internal DataField GetDescriptionSetting()
    {
        return descriptionSetting;
    }

    private void SetDescriptionSetting(DataField value)
    {
        descriptionSetting = value;
    }

    internal DataField GetTitleSetting()
    {
        return titleSetting;
    }

    private void SetTitleSetting(DataField value)
    {
        titleSetting = value;
    }

    internal DataField GetOpacitySetting()
    {
        return opacitySetting;
    }

    private void SetOpacitySetting(DataField value)
    {
        opacitySetting = value;
    }

    internal string GetDescription()
    {
        return GetDescriptionSetting().GetStringValue();
    }

    /// <summary>
    /// The description goes through the base class's AssignValue, whereas title and opacity below
    /// are written straight onto their fields with SetStringValue and SetIntValue.
    /// </summary>
    internal void SetDescription(string value)
    {
        AssignValue(GetDescriptionSetting(), value);
    }

    internal string GetTitle()
    {
        return GetTitleSetting().GetStringValue();
    }

    internal void SetTitle(string value)
    {
        GetTitleSetting().SetStringValue(value);
    }

    internal int GetOpacity()
    {
        // Reads the integer held by the opacity item, which is 255 unless SetOpacity has changed
        // it.
        return GetOpacitySetting().GetIntValue();
    }

    internal void SetOpacity(int value)
    {
        GetOpacitySetting().SetIntValue(value);
    }
}
