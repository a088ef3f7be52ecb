/// <summary>
/// Visits a page and its elements (to rename, to scale them for the device).
/// </summary>
internal interface IDeviceCommandSink
{
    void Visit(DomDocument document, bool enter, int depth);
    void VisitElement(ElementNode element, bool enter, int depth);
}
