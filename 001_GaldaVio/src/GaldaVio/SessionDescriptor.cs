using System;

/// <summary>
/// A page link of a project: the data point (domain id, item id) whose value opens the page, and the page
/// (the link's name is not used).
/// </summary>
internal sealed class SessionDescriptor
{
    private GuidPairKey key;
    private string page;

    internal SessionDescriptor(Guid domainId, Guid itemId, string name, string page)
    {
        key = new GuidPairKey(domainId, itemId);
        this.page = page;
    }

    internal GuidPairKey GetKey()
    {
        return key;
    }

    internal string GetPage()
    {
        return page;
    }
}
