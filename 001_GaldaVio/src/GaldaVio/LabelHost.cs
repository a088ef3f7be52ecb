/// <summary>
/// A client message with a text the user entered.
/// </summary>
internal sealed class LabelHost : ValueChangeArgs
{
    private DataField label;

    public LabelHost()
    {
        label = new DataField(ResourceStringTable.GetString(-386500769), new StringValue());
        GetGroup().AddItem(label);
    }

    internal string LabelText()
    {
        return label.GetStringValue();
    }
}
