using System;
using System.Collections.Generic;

/// <summary>
/// An element bound to data points: the page file registers its points (AddRegistration, UpdateDataPoint,
/// LinkDataPoints), the document collects its subscriptions, hands it the values of its points and relays
/// the values it writes (ValueWritten), and flushes it on every poll (SaveAll).
/// </summary>
internal interface IProjectController
{
    void AddValueWritten(EventHandler handler);
    void RemoveValueWritten(EventHandler handler);
    void AddStateChanged(EventHandler handler);
    void RemoveStateChanged(EventHandler handler);
    void AddLayoutChanged(EventHandler handler);
    void RemoveLayoutChanged(EventHandler handler);
    bool IsSubscribedTo(GuidPairKey key);
    void AddRegistration(string name, TimedKey key);
    void UpdateDataPoint(GuidPairKey key, string title, string kind, string source);
    void LinkDataPoints(GuidPairKey key, string name, GuidPairKey target);
    void CollectActiveIds(HashSet<Guid> projects);
    void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> links);
    void NotifyItemChanged(object sender, EntryEventArgs args);
    void SaveAll();
}
