using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A group of elements shown together.
/// </summary>
internal sealed class GroupControl : ContainerNode
{
    public GroupControl()
    {
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386595526));
        return dictionary;
    }
}
