using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A text on the page; the page's operations may set it (DomDocument sets the field by name).
/// </summary>
internal sealed class TextControl : ViewBase
{
    private DataField textField;

    public TextControl()
    {
        textField = new DataField(ResourceStringTable.GetString(-386567320), new StringValue());
        AddItem(textField);
        SetKind(ResourceStringTable.GetString(-386589497));
    }

    internal DataField GetTextField()
    {
        return textField;
    }

    internal override void Initialize()
    {
        base.Initialize();
        GetTextField().AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary.Add(ResourceStringTable.GetString(-386565165), GetKind());
        dictionary.Add(GetTextField().GetName(), GetTextField().GetStringValue());
        return dictionary;
    }
}
