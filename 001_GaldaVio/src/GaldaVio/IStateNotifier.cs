using System;

/// <summary>
/// An element that starts and stops the page's updates of one of its children (the child's id comes in a
/// MessageEventArgs2).
/// </summary>
internal interface IStateNotifier
{
    void AddStarted(EventHandler handler);
    void RemoveStarted(EventHandler handler);
    void AddStopped(EventHandler handler);
    void RemoveStopped(EventHandler handler);
}
