using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ESFCPROJECTOBJECTSLib;

/// <summary>
/// The archive properties of a data point (its rows, one per channel), kept in the station project's object store
/// under the data point's id; a data point without saved properties has no rows.
/// </summary>
internal static class AioSelector
{
    internal static IDictionary<string, object> LoadArchiveProperties(ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController, Guid id)
    {
        IEsfAPropertyObject stored = (IEsfAPropertyObject)((ISeltetecALogProjectObjStore)projectController).SeltetecObjStoreLoad((uint)OBJ_STORE_INFO._OBJ_STORE_INFO_PROPERTIES, id, 0);
        if (stored == null)
        {
            IDictionary<string, object> empty = new Dictionary<string, object>();
            empty.Add(ResourceStringTable.GetString(-386568702), new List<IDictionary<string, object>>());
            return empty;
        }
        return stored.EsfGetProperties();
    }

    internal static void SaveArchiveProperties(ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController, Guid id, IDictionary<string, object> properties)
    {
        IDictionary<string, object> values = new Dictionary<string, object>(properties);
        values[ResourceStringTable.GetString(-386568702)] = ((IEnumerable)properties[ResourceStringTable.GetString(-386568702)]).Cast<IDictionary<string, object>>().ToList();
        IEsfAPropertyObject stored = new EsfCPropertyObject();
        stored.EsfSetProperties(values);
        ((ISeltetecALogProjectObjStore)projectController).SeltetecObjStoreSave((uint)OBJ_STORE_INFO._OBJ_STORE_INFO_PROPERTIES, id, 0, (IPersistStreamInit)stored);
    }
}
