using System.Collections.Generic;

/// <summary>
/// The schemas of the page files: namespace → XSD file, relative to the application root.
/// </summary>
internal static class SchemaRegistry
{
    internal static readonly IDictionary<string, string> SchemaNameSpace = new Dictionary<string, string>()
    {
        { ResourceStringTable.GetString(-386579346), ResourceStringTable.GetString(-386502000) }
    };
}
