using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A plain panel: its display groups show the states named after them.
/// </summary>
internal sealed class PanelBase : ElementNode
{
    public PanelBase()
    {
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        Reset();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386578909));
        return dictionary;
    }

    internal override void Reset()
    {
        ApplyDoubleValue(GetThemeGroup(), ResourceStringTable.GetString(-386579761), 0d);
        ApplyDoubleValue(GetStyleGroup(), ResourceStringTable.GetString(-386573988), 0d);
        ApplyDoubleValue(GetReportGroup(), ResourceStringTable.GetString(-386579932), 0d);
    }
}
