/// <summary>
/// An element that follows the views of its page (the inspector): a view whose values changed, and the
/// end of the view it followed.
/// </summary>
internal interface IHandlerRegistry
{
    void HandleDataChanged(ViewBase view);
    void Refresh();
}
