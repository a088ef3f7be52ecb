using System;
using System.Collections.Generic;

/// <summary>
/// An element bound to data points: the page file registers its points (PostDiagnostic, UpdateDataPoint,
/// LinkDataPoints), the document collects its subscriptions, hands it the values of its points and relays
/// the values it writes (ProjectLoaded), and flushes it on every poll (SaveAll).
/// </summary>
internal interface IProjectController
{
    void AddProjectLoaded(EventHandler handler);
    void RemoveProjectLoaded(EventHandler handler);
    void AddProjectSaved(EventHandler handler);
    void RemoveProjectSaved(EventHandler handler);
    void AddItemChanged(EventHandler handler);
    void RemoveItemChanged(EventHandler handler);
    bool IsSubscribedTo(GuidPairKey key);
    void PostDiagnostic(string name, TimedKey key);
    void UpdateDataPoint(GuidPairKey key, string title, string kind, string source);
    void LinkDataPoints(GuidPairKey key, string name, GuidPairKey target);
    void SetActiveProjects(HashSet<Guid> projects);
    void SetProjectLinks(IDictionary<Guid, HashSet<GuidPairKey>> links);
    void NotifyItemChanged(object sender, EntryEventArgs args);
    void SaveAll();
}
