using System.Collections.Generic;

/// <summary>
/// A data request for a data point within a context.
/// </summary>
internal sealed class ScopedDataRequest : ContextEventArgs
{
    /// <summary>
    /// The key of the requested data point.
    /// </summary>
    private GuidPairKey requestKey;

    /// <summary>
    /// The arguments of the request.
    /// </summary>
    private IDictionary<string, object> arguments;

    /// <summary>
    /// Constructor with key, context and settings.
    /// </summary>
    /// <param name="key">The key of the requested data point.</param>
    /// <param name="context">The context of the request.</param>
    /// <param name="settings">The project settings.</param>
    internal ScopedDataRequest(GuidPairKey key, ItemCollection context, IProjectSettings settings)
        : base(context)
    {
        SetRequestKey(key);
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(settings);
        choice.SetSelectedIndex(23);
        // The request adds a choice setting, bound to the given project settings, to its context.
        // The collection passed in is therefore changed by constructing a request.
        GetContext().AddItem(choice);
    }

    internal GuidPairKey GetRequestKey()
    {
        return requestKey;
    }

    internal void SetRequestKey(GuidPairKey value)
    {
        requestKey = value;
    }

    internal IDictionary<string, object> GetArguments()
    {
        // Null until SetArguments is called, because the constructor never sets it.
        return arguments;
    }

    internal void SetArguments(IDictionary<string, object> value)
    {
        arguments = value;
    }
}
