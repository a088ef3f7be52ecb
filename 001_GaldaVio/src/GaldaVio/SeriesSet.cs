/// <summary>
/// A client message for a slot of a series: a value and the slot, or a switch state ("on", "off") with
/// its total label.
/// </summary>
internal sealed class SeriesSet : ValueChangeArgs
{
    private DataField total;
    private DataField series;
    private DataField primary;

    public SeriesSet()
    {
        total = new DataField(ResourceStringTable.GetString(-386500770), new StringValue());
        GetGroup().AddItem(total);
        series = new DataField(ResourceStringTable.GetString(-386500771), new DoubleValue(double.NaN));
        GetGroup().AddItem(series);
        primary = new DataField(ResourceStringTable.GetString(-386500767), new DoubleValue(double.NaN));
        GetGroup().AddItem(primary);
    }

    internal string GetTotalLabel()
    {
        return total.GetStringValue();
    }

    internal DataField GetSecondarySeries()
    {
        return series;
    }

    internal double GetPrimaryValue()
    {
        return primary.GetDoubleValue();
    }
}
