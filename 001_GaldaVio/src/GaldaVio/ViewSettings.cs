using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A container of elements with a text (its role, e.g. an operator whose children the prefix rewriter moves
/// into its parent) and a flag that moves it down below its parent's header.
/// </summary>
internal sealed class ViewSettings : ContainerNode
{
    private DataField primaryText;
    private DataField secondaryFlag;

    public ViewSettings()
    {
        primaryText = new DataField(ResourceStringTable.GetString(-386500731), new StringValue());
        AddItem(primaryText);
        secondaryFlag = new DataField(ResourceStringTable.GetString(-386500732), new BooleanValue(false));
        AddItem(secondaryFlag);
    }

    internal string GetPrimaryText()
    {
        return primaryText.GetStringValue();
    }

    internal bool GetSecondaryFlag()
    {
        return secondaryFlag.GetBoolValue();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386567975));
        dictionary.Add(primaryText.GetName(), GetPrimaryText());
        dictionary.Add(secondaryFlag.GetName(), GetSecondaryFlag());
        return dictionary;
    }
}
