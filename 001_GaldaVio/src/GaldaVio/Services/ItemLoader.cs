using System;

/// <summary>
/// The record set of the service account (ServiceUrl/AccountName of the configuration): the texts of its
/// record, the translator of its labels and the configuration panels and channel groups it serves.
/// </summary>
internal sealed class ItemLoader : IRecordProperties
{
    private string account;
    private string address;
    private string rootPath;
    private IStringResolver translator;
    private string owner;
    private string createdBy;
    private string updatedBy;
    private string notes;
    private string category;

    internal ItemLoader(string account, string address, string rootPath, IStringResolver translator)
    {
        this.account = account;
        this.address = address;
        this.rootPath = rootPath;
        this.translator = translator;
    }

    public string GetAccountName()
    {
        return account;
    }

    public string GetAddress()
    {
        return address;
    }

    public string GetOwner()
    {
        return owner;
    }

    public void SetOwner(string value)
    {
        owner = value;
    }

    public string GetCreatedBy()
    {
        return createdBy;
    }

    public void SetCreatedBy(string value)
    {
        createdBy = value;
    }

    public string GetUpdatedBy()
    {
        return updatedBy;
    }

    public void SetUpdatedBy(string value)
    {
        updatedBy = value;
    }

    public string GetNotes()
    {
        return notes;
    }

    public void SetNotes(string value)
    {
        notes = value;
    }

    public string GetCategory()
    {
        return category;
    }

    public void SetCategory(string value)
    {
        category = value;
    }

    public IStringResolver GetTranslator()
    {
        return translator;
    }

    /// <summary>
    /// The configuration panel of the kind (name) for a control whose page file gives the code: the record's
    /// texts are its defaults.
    /// </summary>
    public ConfigurationPanel CreatePanel(IProjectSettings settings, string code, string name)
    {
        ConfigurationPanel panel = new ConfigurationPanel(name);
        panel.SetSettings(settings);
        panel.FindItem(ResourceStringTable.GetString(-386578089)).SetStringValue(code);
        panel.SetOwnerText(owner);
        panel.SetNotesText(notes);
        panel.SetSummaryText(category);
        panel.SetTitleText(account);
        return panel;
    }

    /// <summary>
    /// As CreatePanel, for a panel that starts on one choice (its identifier).
    /// </summary>
    public ConfigurationPanel CreateChoicePanel(IProjectSettings settings, string code, string name, string value)
    {
        ConfigurationPanel panel = CreatePanel(settings, code, name);
        panel.SetIdentifierText(value);
        return panel;
    }

    /// <summary>
    /// The channel group of the name as the account's string service gives it (its four channel numbers,
    /// separated by commas), or null if the service has none.
    /// </summary>
    public ChannelGroup FindGroup(string name)
    {
        string text = translator.Resolve(FormatLabel(name));
        if (text == null)
        {
            return null;
        }
        string[] channels = text.Split(',');
        ChannelGroup group = new ChannelGroup(name);
        group.SetFirstValue(channels.Length > 0 ? Convert.ToInt32(channels[0]) : 0);
        group.SetSecondValue(channels.Length > 1 ? Convert.ToInt32(channels[1]) : 0);
        group.SetThirdValue(channels.Length > 2 ? Convert.ToInt32(channels[2]) : 0);
        group.SetFourthValue(channels.Length > 3 ? Convert.ToInt32(channels[3]) : 0);
        return group;
    }

    /// <summary>
    /// The text as a label (what a page file gives for a value the string service resolves).
    /// </summary>
    public string FormatLabel(string text)
    {
        return ResourceStringTable.GetString(-386564117) + text;
    }

    /// <summary>
    /// The address under which the string service keeps the text.
    /// </summary>
    public string FormatKey(string text)
    {
        return address + ResourceStringTable.GetString(-386575389) + EscapeValue(NormalizeName(text));
    }

    public string NormalizeName(string text)
    {
        return text.Trim().ToLowerInvariant();
    }

    public string EscapeValue(string text)
    {
        return Uri.EscapeDataString(text);
    }
}
