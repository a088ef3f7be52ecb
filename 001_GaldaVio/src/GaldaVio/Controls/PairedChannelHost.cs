/// <summary>
/// A client message with a value and a text ("on", "off" or another command).
/// </summary>
internal sealed class PairedChannelHost : ValueChangeArgs
{
    private DataField primary;
    private DataField secondary;

    public PairedChannelHost()
    {
        primary = new DataField(ResourceStringTable.GetString(-386500767), new DoubleValue(double.NaN));
        GetGroup().AddItem(primary);
        secondary = new DataField(ResourceStringTable.GetString(-386500768), new StringValue());
        GetGroup().AddItem(secondary);
    }

    internal double PrimaryValue()
    {
        return primary.GetDoubleValue();
    }

    internal string SecondaryText()
    {
        return secondary.GetStringValue();
    }
}
