using System;

/// <summary>
/// Resolves labels into texts through the string service of the account (its address and resource name).
/// </summary>
internal sealed class ServiceStringResolver : IStringResolver
{
    private string address;
    private string resource;

    internal ServiceStringResolver(string address, string resource)
    {
        this.address = address;
        this.resource = resource;
    }

    public string Resolve(string text)
    {
        throw new NotImplementedException();
    }
}
