using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A container of elements with a text (its role, e.g. an operator whose children the prefix rewriter moves
/// into its parent) and a flag that moves it down below its parent's header.
/// </summary>
internal sealed class ViewSettings : ContainerNode
{
    private DataField roleField;
    private DataField belowHeaderField;

    public ViewSettings()
    {
        roleField = new DataField(ResourceStringTable.GetString(-386500731), new StringValue());
        AddItem(roleField);
        belowHeaderField = new DataField(ResourceStringTable.GetString(-386500732), new BooleanValue(false));
        AddItem(belowHeaderField);
    }

    internal string GetRole()
    {
        return roleField.GetStringValue();
    }

    internal bool IsBelowHeader()
    {
        return belowHeaderField.GetBoolValue();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386567975));
        dictionary.Add(roleField.GetName(), GetRole());
        dictionary.Add(belowHeaderField.GetName(), IsBelowHeader());
        return dictionary;
    }
}
