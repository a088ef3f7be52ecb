/// <summary>
/// A client message that picks an entry of a list.
/// </summary>
internal sealed class ListElement : ValueChangeArgs
{
    private DataField field;

    public ListElement()
    {
        field = new DataField(ResourceStringTable.GetString(-386566058), new StringValue());
        GetGroup().AddItem(field);
    }

    internal DataField GetField()
    {
        return field;
    }
}
