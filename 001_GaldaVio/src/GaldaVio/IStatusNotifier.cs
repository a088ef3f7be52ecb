using System;

/// <summary>
/// A session's page cache as the session sees it: the events of its pages, incoming data point values and
/// the periodic flush.
/// </summary>
internal interface IStatusNotifier
{
    void AddConnected(EventHandler handler);
    void RemoveConnected(EventHandler handler);
    void AddDisconnected(EventHandler handler);
    void RemoveDisconnected(EventHandler handler);
    void AddRefreshed(EventHandler handler);
    void RemoveRefreshed(EventHandler handler);
    void AddFailed(EventHandler handler);
    void RemoveFailed(EventHandler handler);
    void NotifyStatusChanged(object sender, EntryEventArgs e);
    void FlushUpdates(bool force);
}
