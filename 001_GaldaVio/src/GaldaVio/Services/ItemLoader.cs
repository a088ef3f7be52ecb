using System;

/// <summary>
/// The record set of the service account (ServiceUrl/AccountName of the configuration): the texts of its
/// record, the translator of its labels and the configuration panels and channel groups it serves.
/// </summary>
internal sealed class ItemLoader : IRecordProperties
{
    private string account;
    private string address;
    private string locale;
    private IStringResolver translator;
    private string owner;
    private string createdBy;
    private string updatedBy;
    private string notes;
    private string category;

    internal ItemLoader(string account, string address, string locale, IStringResolver translator)
    {
        this.account = account;
        this.address = address;
        this.locale = locale;
        this.translator = translator;
    }

    public string GetTitle()
    {
        return account;
    }

    public string GetDescription()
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

    public ConfigurationPanel CreatePanel(IProjectSettings settings, string code, string name)
    {
        throw new NotImplementedException();
    }

    public ConfigurationPanel CreateChoicePanel(IProjectSettings settings, string code, string name, string value)
    {
        throw new NotImplementedException();
    }

    public ChannelGroup FindGroup(string name)
    {
        throw new NotImplementedException();
    }

    public string FormatLabel(string text)
    {
        throw new NotImplementedException();
    }

    public string FormatKey(string text)
    {
        throw new NotImplementedException();
    }

    public string NormalizeName(string text)
    {
        throw new NotImplementedException();
    }

    public string EscapeValue(string text)
    {
        throw new NotImplementedException();
    }
}
