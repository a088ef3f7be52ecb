using System.Collections.Generic;
using GaldaVio.Model;

/// <summary>
/// Converts the items of an alarm sheet into the values the document reads (the entries list with the
/// domain id, item id, name and description of each item).
/// </summary>
internal static class SheetConverter
{
    internal static IDictionary<string, object> ToDictionary(IList<AlexaSheetItemInformationModel> items)
    {
        IList<IDictionary<string, object>> entries = new List<IDictionary<string, object>>();
        foreach (AlexaSheetItemInformationModel item in items)
        {
            IDictionary<string, object> entry = new Dictionary<string, object>();
            entry.Add(ResourceStringTable.GetString(-386568975), item.DomId);
            entry.Add(ResourceStringTable.GetString(-386568963), item.ItemId);
            entry.Add(ResourceStringTable.GetString(-386568982), item.Name);
            entry.Add(ResourceStringTable.GetString(-386569190), item.FriendlyDescription);
            entries.Add(entry);
        }
        IDictionary<string, object> values = new Dictionary<string, object>();
        values.Add(ResourceStringTable.GetString(-386569022), entries);
        return values;
    }
}
