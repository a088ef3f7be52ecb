/*
 * Context event arguments for a GuidPairKey node; construction also adds a ChoiceSetting, bound to
 * the given project settings with index 12 selected, to the collection handed to the base. The
 * attributes dictionary stays null until SetAttributes runs.
 */
using System.Collections.Generic;

internal sealed class NodeContext2 : ContextEventArgs
{
    private GuidPairKey _node;
    private IDictionary<string, object> _attributes;

    internal NodeContext2(GuidPairKey node, ItemCollection collection, IProjectSettings settings) : base(collection)
    {
        SetNode(node);
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(settings);
        choice.SetSelectedIndex(12);
        GetContext().AddItem(choice);
    }

    internal GuidPairKey GetNode()
    {
        return _node;
    }

    internal void SetNode(GuidPairKey value)
    {
        _node = value;
    }

    internal IDictionary<string, object> GetAttributes()
    {
        return _attributes;
    }

    internal void SetAttributes(IDictionary<string, object> value)
    {
        _attributes = value;
    }
}
