using System.Collections.Generic;

/// <summary>
/// Context of a node with its caption, description, tooltip, items and group
/// </summary>
internal sealed class NodeContext : ContextEventArgs
{
    private GuidPairKey _node;
    private string _caption;
    private string _description;
    private string _tooltip;
    private IList<IDictionary<string, object>> _items;
    private string _group;

    internal NodeContext(GuidPairKey node, ItemCollection items, IProjectSettings settings) : base(items)
    {
        SetNode(node);
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(settings);
        choice.SetSelectedIndex(7);
        GetContext().AddItem(choice);
    }

    internal GuidPairKey GetNode()
    {
        return _node;
    }

    internal void SetNode(GuidPairKey node)
    {
        _node = node;
    }

    internal void SetCaption(string caption)
    {
        _caption = caption;
    }

    internal string GetCaption()
    {
        return _caption;
    }

    internal void SetDescription(string description)
    {
        _description = description;
    }

    internal string GetDescription()
    {
        return _description;
    }

    internal void SetTooltip(string tooltip)
    {
        _tooltip = tooltip;
    }

    internal string GetTooltip()
    {
        return _tooltip;
    }

    internal IList<IDictionary<string, object>> GetItems()
    {
        return _items;
    }

    internal void SetItems(IList<IDictionary<string, object>> items)
    {
        _items = items;
    }

    internal void SetGroup(string group)
    {
        _group = group;
    }

    internal string GetGroup()
    {
        return _group;
    }
}
