using GaldaVio.Dom.Dynamic;
using System.Collections.Generic;

/// <summary>
/// A range slider with a unit view: it shows the value of its data point within its range.
/// </summary>
internal sealed class RangeSliderControl2 : ModeControl
{
    private ViewSettings2 unitEntry;

    public RangeSliderControl2()
    {
        unitEntry = new ViewSettings2(ResourceStringTable.GetString(-386500730));
        AddItem(unitEntry);
        itemType = ResourceStringTable.GetString(-386594860);
        SetKind(ResourceStringTable.GetString(-386594860));
    }

    internal ViewSettings2 GetUnitEntry()
    {
        return unitEntry;
    }

    internal override void Initialize()
    {
        base.Initialize();
        SubscribeSlotChanges(GetUnitEntry());
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        (dictionary[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>).Add(ElementNode.CreateNodeDictionary(GetUnitEntry()));
        return dictionary;
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        ApplyDefaults(GetUnitEntry());
    }

    internal override void ApplyPointToAll(double value, double minimum, double maximum)
    {
        base.ApplyPointToAll(value, minimum, maximum);
        ApplyPointValue(GetUnitEntry(), value, minimum, maximum);
    }
}
