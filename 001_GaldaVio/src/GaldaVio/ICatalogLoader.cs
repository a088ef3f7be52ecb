using System.Collections.Generic;

/// <summary>
/// Reads the page links of a project (data point to page) from a file.
/// </summary>
internal interface ICatalogLoader
{
    IList<SessionDescriptor> ReadDescriptors(string path);
}
