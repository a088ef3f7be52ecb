using System.Collections.Generic;

/// <summary>
///    Describes a script that is to be called on the client.
/// </summary>
internal class ClientScriptCall : ValueChangeArgs
{
    /// <summary>
    ///    The script name.
    /// </summary>
    private string scriptName;

    /// <summary>
    ///    The script arguments.
    /// </summary>
    private IDictionary<string, object> scriptArguments;

    /// <summary>
    ///    Initializes a new instance of the <see cref="ClientScriptCall"/> class.
    /// </summary>
    /// <param name="name">The script name.</param>
    /// <param name="arguments">The script arguments.</param>
    public ClientScriptCall(string name, IDictionary<string, object> arguments)
    {
        // Neither value is checked, so a null name or null arguments are stored as null and later
        // returned as null.
        this.SetScriptName(name);
        this.SetScriptArguments(arguments);
    }

    /// <summary>
    ///    Sets the script name.
    /// </summary>
    /// <param name="value">The script name.</param>
    private void SetScriptName(string value)
    {
        this.scriptName = value;
    }

    /// <summary>
    ///    Gets the script name.
    /// </summary>
    /// <returns>The script name.</returns>
    internal string GetScriptName()
    {
        return this.scriptName;
    }

    /// <summary>
    ///    Sets the script arguments.
    /// </summary>
    /// <param name="value">The script arguments.</param>
    private void SetScriptArguments(IDictionary<string, object> value)
    {
        // The caller's dictionary is kept by reference, not copied. Changes the caller makes after
        // construction show through GetScriptArguments.
        this.scriptArguments = value;
    }

    /// <summary>
    ///    Gets the script arguments.
    /// </summary>
    /// <returns>The script arguments.</returns>
    internal IDictionary<string, object> GetScriptArguments()
    {
        return this.scriptArguments;
    }
}
