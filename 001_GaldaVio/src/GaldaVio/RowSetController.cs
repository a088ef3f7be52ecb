using System.Collections.Generic;

/// <summary>
/// A request for the rows of a data point's series; the session fills the rows, the document sends them.
/// </summary>
internal sealed class RowSetController : ContextEventArgs
{
    private GuidPairKey node;
    private IList<IDictionary<string, object>> rows;

    internal RowSetController(GuidPairKey node, ItemCollection context)
        : base(context)
    {
        this.node = node;
        rows = new List<IDictionary<string, object>>();
    }

    internal GuidPairKey GetNode()
    {
        return node;
    }

    internal IList<IDictionary<string, object>> GetRows()
    {
        return rows;
    }
}
