/// <summary>
/// What the nodes of a page need from their session (ProxyContext): the application root, the page loader,
/// the control factory, the value filter, the record policy, the page links, the client resources and the
/// page cache size.
/// </summary>
internal interface IProjectSettings
{
    string GetRootPath();
    void SetRootPath(string value);
    void SetRetries(int value);
    IFilterSet GetFilter();
    IDocumentLoader GetDocumentLoader();
    ControlFactory GetControlFactory();
    IRecordProperties GetPolicy();
    ICatalogLoader GetDescriptorReader();
    ResourceProvider GetResourceProvider();
    int GetCacheLimit();
}
