using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A control shown on the client by a widget of its own type (itemType): it shows its value within its range.
/// </summary>
internal abstract class ModeControl : ControlBase
{
    internal string itemType = string.Empty;

    internal override void Reset()
    {
        base.Reset();
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        ApplyPointToAll(GetValueField().GetDoubleValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        dictionary[ResourceStringTable.GetString(-386565165)] = itemType;
        return dictionary;
    }
}
