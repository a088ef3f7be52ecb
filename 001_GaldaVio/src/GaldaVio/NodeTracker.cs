using System.Collections.Generic;

/// <summary>
/// The views of a page by their id, so that an operation can activate one of them.
/// </summary>
internal sealed class NodeTracker
{
    private IDictionary<string, ViewBase> views = new Dictionary<string, ViewBase>();

    internal void Track(ViewBase view)
    {
        views[view.GetId()] = view;
    }

    internal void Untrack(ViewBase view)
    {
        views.Remove(view.GetId());
    }

    /// <summary>
    /// Activates the view with the id: as if the client had sent it the state message.
    /// </summary>
    internal void Activate(string id)
    {
        ViewBase view;
        if (id != null && views.TryGetValue(id, out view))
        {
            view.HandleActivate(true);
        }
    }
}
