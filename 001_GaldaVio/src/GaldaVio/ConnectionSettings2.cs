internal sealed class ConnectionSettings2 : IDisplayOptions
{
    private int retryCount;
    private int timeoutSeconds;
    private string title;
    private string note;
    private string displayName;

    public ConnectionSettings2()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetRetryCount()
    {
        return retryCount;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRetryCount(int value)
    {
        retryCount = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetTimeoutSeconds()
    {
        return timeoutSeconds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTimeoutSeconds(int value)
    {
        timeoutSeconds = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTitle()
    {
        return title;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void set_Title(string value)
    {
        title = value;
    }

    public string GetNote()
    {
        return note;
    }

    public void SetNote(string value)
    {
        note = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetDisplayName()
    {
        return displayName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDisplayName(string value)
    {
        displayName = value;
    }
}
