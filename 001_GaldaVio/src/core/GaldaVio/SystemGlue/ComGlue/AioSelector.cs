using System;
using System.Collections.Generic;

/// <summary>
/// The archive properties of a data point, kept in the station project's object store.
/// </summary>
internal static class AioSelector
{
    internal static IDictionary<string, object> load(ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController, Guid id)
    {
        throw new NotImplementedException();
    }

    internal static void store(ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr projectController, Guid id, IDictionary<string, object> properties)
    {
        throw new NotImplementedException();
    }
}
