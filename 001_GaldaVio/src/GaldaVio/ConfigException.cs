using System;

/// <summary>
/// An error of the server, identified by its code; the message is the code's text in DomIdRegistry,
/// filled with the arguments.
/// </summary>
internal sealed class ConfigException : Exception
{
    private readonly int code;

    private readonly string[] arguments;

    private bool logged;

    internal ConfigException(int code, bool logged, params string[] arguments)
        : this(code, logged, null, arguments)
    {
    }

    internal ConfigException(int code, bool logged, Exception inner, params string[] arguments)
        : base(null, inner)
    {
        this.code = code;
        this.logged = logged;
        this.arguments = arguments;
    }

    public override string Message
    {
        get { return string.Format(DomIdRegistry.GetInstance().GetName(code), arguments); }
    }

    internal int GetCode()
    {
        return code;
    }

    internal bool IsLogged()
    {
        return logged;
    }

    internal void SetLogged(bool logged)
    {
        this.logged = logged;
    }
}
