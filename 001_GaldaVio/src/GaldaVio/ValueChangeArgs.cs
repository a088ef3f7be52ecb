using System;

internal class ValueChangeArgs : System.EventArgs
{
    private ItemCollection _FieldDictionary;

    private DataField _idField;

    public ValueChangeArgs()
    {
        InitializeFieldDictionary(new ItemCollection(false));
        InitializeIdField(new DataField(ResourceStringTable.GetString(-386575970), new StringValue()));
        GetGroup().AddItem(GetIdField());
    }

    internal ItemCollection GetGroup()
    {
        return this._FieldDictionary;
    }

    private void InitializeFieldDictionary(ItemCollection value)
    {
        _FieldDictionary = value;
    }

    internal DataField GetIdField()
    {
        return this._idField;
    }

    private void InitializeIdField(DataField value)
    {
        _idField = value;
    }

    internal String GetId()
    {
        return this.GetIdField().GetStringValue();
    }
}
