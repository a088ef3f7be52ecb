using System;
using System.Collections.Generic;
using ESFCPROJECTOBJECTSLib;
using GaldaVio.Model;

/// <summary>
/// Converts the items of an alarm sheet into the values the document reads (the entries list with the
/// domain id, item id, name and description of each item), and keeps the global properties of a station
/// project in its object store: they have no id of their own, the project keeps them under one fixed id.
/// </summary>
internal static class SheetConverter
{
    private static readonly Guid GlobalPropertiesId = Guid.Empty;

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

    internal static IDictionary<string, object> LoadGlobalProperties(ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController)
    {
        IEsfAPropertyObject stored = (IEsfAPropertyObject)((ISeltetecALogProjectObjStore)projectController).SeltetecObjStoreLoad((uint)OBJ_STORE_INFO._OBJ_STORE_INFO_PROPERTIES, GlobalPropertiesId, 0);
        return stored == null ? null : stored.EsfGetProperties();
    }

    internal static void SaveGlobalProperties(object owner, ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController, IDictionary<string, object> properties)
    {
        IEsfAPropertyObject stored = new EsfCPropertyObject();
        stored.EsfSetProperties(properties);
        ((ISeltetecALogProjectObjStore)projectController).SeltetecObjStoreSave((uint)OBJ_STORE_INFO._OBJ_STORE_INFO_PROPERTIES, GlobalPropertiesId, 0, (IPersistStreamInit)stored);
    }
}
