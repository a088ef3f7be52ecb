using System;

/// <summary>
/// A page link of a project: the data point (domain id, item id) whose value opens the page, its name and
/// the page.
/// </summary>
internal sealed class SessionDescriptor
{
    private GuidPairKey identity;
    private string name;
    private string page;

    internal SessionDescriptor(Guid firstId, Guid secondId, string name, string page)
    {
        identity = new GuidPairKey(firstId, secondId);
        this.name = name;
        this.page = page;
    }

    internal GuidPairKey Identity()
    {
        return identity;
    }

    internal string Name()
    {
        return name;
    }

    internal string Description()
    {
        return page;
    }
}
