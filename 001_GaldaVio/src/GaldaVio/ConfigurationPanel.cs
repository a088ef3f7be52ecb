/// <summary>
/// The configuration of a control as its inspector (RecordEditor) edits it: the code the page file gives
/// (which the policy's panels are made for), the identifier (with its label) and score the inspector
/// selects by, and the record's texts and numbers.
/// </summary>
internal sealed class ConfigurationPanel : LifecycleNode
{
    private DataField codeField;
    private DataField activeField;
    private DataField locationField;
    private DataField signatureField;
    private DataField identifierField;
    private DataField scoreField;
    private DataField aliasField;
    private DataField categoryField;
    private DataField departmentField;
    private DataField emailField;
    private DataField faxField;
    private DataField nicknameField;
    private DataField notesField;
    private DataField ownerField;
    private DataField phoneField;
    private DataField summaryField;
    private DataField titleField;
    private DataField websiteField;
    private DataField maxItemsField;
    private DataField maxLengthField;
    private DataField minItemsField;

    public ConfigurationPanel()
        : this(string.Empty)
    {
    }

    public ConfigurationPanel(string name)
    {
        SetName(name);
        codeField = new DataField(ResourceStringTable.GetString(-386578089), new StringValue());
        AddItem(codeField);
        activeField = new DataField(ResourceStringTable.GetString(-386593311), new BooleanValue(false));
        AddItem(activeField);
        locationField = new DataField(ResourceStringTable.GetString(-386574068), new StringValue());
        AddItem(locationField);
        signatureField = new DataField(ResourceStringTable.GetString(-386573988), new StringValue());
        AddItem(signatureField);
        identifierField = new DataField(ResourceStringTable.GetString(-386573619), new StringValue());
        AddItem(identifierField);
        scoreField = new DataField(ResourceStringTable.GetString(-386574045), new IntValue(0));
        AddItem(scoreField);
        aliasField = new DataField(ResourceStringTable.GetString(-386500740), new StringValue());
        AddItem(aliasField);
        categoryField = new DataField(ResourceStringTable.GetString(-386500741), new StringValue());
        AddItem(categoryField);
        departmentField = new DataField(ResourceStringTable.GetString(-386500742), new StringValue());
        AddItem(departmentField);
        emailField = new DataField(ResourceStringTable.GetString(-386500743), new StringValue());
        AddItem(emailField);
        faxField = new DataField(ResourceStringTable.GetString(-386500744), new StringValue());
        AddItem(faxField);
        nicknameField = new DataField(ResourceStringTable.GetString(-386500745), new StringValue());
        AddItem(nicknameField);
        notesField = new DataField(ResourceStringTable.GetString(-386500746), new StringValue());
        AddItem(notesField);
        ownerField = new DataField(ResourceStringTable.GetString(-386500747), new StringValue());
        AddItem(ownerField);
        phoneField = new DataField(ResourceStringTable.GetString(-386500748), new StringValue());
        AddItem(phoneField);
        summaryField = new DataField(ResourceStringTable.GetString(-386500749), new StringValue());
        AddItem(summaryField);
        titleField = new DataField(ResourceStringTable.GetString(-386500750), new StringValue());
        AddItem(titleField);
        websiteField = new DataField(ResourceStringTable.GetString(-386500751), new StringValue());
        AddItem(websiteField);
        maxItemsField = new DataField(ResourceStringTable.GetString(-386500752), new IntValue(0));
        AddItem(maxItemsField);
        maxLengthField = new DataField(ResourceStringTable.GetString(-386500753), new IntValue(0));
        AddItem(maxLengthField);
        minItemsField = new DataField(ResourceStringTable.GetString(-386500754), new IntValue(0));
        AddItem(minItemsField);
    }

    internal string GetCodeText()
    {
        return codeField.GetStringValue();
    }

    internal bool GetActiveFlag()
    {
        return activeField.GetBoolValue();
    }

    internal string GetLocationText()
    {
        return locationField.GetStringValue();
    }

    internal void SetSignatureText(string value)
    {
        signatureField.SetStringValue(value);
    }

    internal DataField GetIdentifier()
    {
        return identifierField;
    }

    internal string GetIdentifierText()
    {
        return identifierField.GetStringValue();
    }

    internal void SetIdentifierText(string value)
    {
        identifierField.SetStringValue(value);
    }

    internal int GetScoreNumber()
    {
        return scoreField.GetIntValue();
    }

    internal void SetAliasText(string value)
    {
        aliasField.SetStringValue(value);
    }

    internal void SetCategoryText(string value)
    {
        categoryField.SetStringValue(value);
    }

    internal void SetDepartmentText(string value)
    {
        departmentField.SetStringValue(value);
    }

    internal void SetEmailText(string value)
    {
        emailField.SetStringValue(value);
    }

    internal void SetFaxText(string value)
    {
        faxField.SetStringValue(value);
    }

    internal void SetNicknameText(string value)
    {
        nicknameField.SetStringValue(value);
    }

    internal void SetNotesText(string value)
    {
        notesField.SetStringValue(value);
    }

    internal void SetOwnerText(string value)
    {
        ownerField.SetStringValue(value);
    }

    internal void SetPhoneText(string value)
    {
        phoneField.SetStringValue(value);
    }

    internal void SetSummaryText(string value)
    {
        summaryField.SetStringValue(value);
    }

    internal void SetTitleText(string value)
    {
        titleField.SetStringValue(value);
    }

    internal void SetWebsiteText(string value)
    {
        websiteField.SetStringValue(value);
    }

    internal void SetMaxItemsNumber(int value)
    {
        maxItemsField.SetIntValue(value);
    }

    internal void SetMaxLengthNumber(int value)
    {
        maxLengthField.SetIntValue(value);
    }

    internal void SetMinItemsNumber(int value)
    {
        minItemsField.SetIntValue(value);
    }

    /// <summary>
    /// Back to the values of a new panel.
    /// </summary>
    internal void ApplyDefaults()
    {
        MergeFrom(new ConfigurationPanel(GetName()));
    }
}
