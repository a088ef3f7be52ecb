/// <summary>
/// Holds one connection's settings (an integer id, a timeout in seconds, a name, a password and a
/// display name) in private fields reached only through paired Get and Set methods. The setters
/// store each value as given with no checks, so the fields stay at 0 or null until set.
/// </summary>
internal sealed class ConnectionSettings2 : IDisplayOptions
{
    private int id;
    private int timeoutSeconds;
    private string name;
    private string password;
    private string displayName;

    public ConnectionSettings2()
    {
    }

    public int GetId()
    {
        return id;
    }

    public void SetId(int value)
    {
        id = value;
    }

    public int GetTimeoutSeconds()
    {
        return timeoutSeconds;
    }

    public void SetTimeoutSeconds(int value)
    {
        timeoutSeconds = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public string GetPassword()
    {
        return password;
    }

    public void SetPassword(string value)
    {
        password = value;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void SetDisplayName(string value)
    {
        displayName = value;
    }
}
