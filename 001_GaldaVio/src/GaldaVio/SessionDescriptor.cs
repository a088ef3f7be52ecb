using System;

/// <summary>
/// A page link of a project: the data point (domain id, item id) whose value opens the page, and the page
/// (the link's name is not used).
/// </summary>
internal sealed class SessionDescriptor
{
    private GuidPairKey identity;
    private string page;

    internal SessionDescriptor(Guid firstId, Guid secondId, string name, string page)
    {
        identity = new GuidPairKey(firstId, secondId);
        this.page = page;
    }

    internal GuidPairKey Identity()
    {
        return identity;
    }

    internal string Description()
    {
        return page;
    }
}
