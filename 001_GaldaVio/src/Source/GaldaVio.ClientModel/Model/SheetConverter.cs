using System;
using System.Collections.Generic;
using GaldaVio.Model;

/// <summary>
/// Converts the items of an alarm sheet into the values the document reads (the entries list with the
/// domain id, item id, name and description of each item), and keeps the global properties of a station
/// project in its object store.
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

    internal static IDictionary<string, object> loadSceneObjectProperties(ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController)
    {
        throw new NotImplementedException();
    }

    internal static void storeSceneObjectProperties(object owner, ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController, IDictionary<string, object> properties)
    {
        throw new NotImplementedException();
    }
}
