using System;

internal class ValueChangeArgs : System.EventArgs
{
    private ItemCollection _FieldDictionary;

    private DataField _ProjectDataProp;

    public ValueChangeArgs()
    {
        InitializeFieldDictionary(new ItemCollection(false));
        InitializeProjectDataProp(new DataField(ResourceStringTable.GetString(-386575970), new StringValue()));
        GetGroup().AddItem(GetValueField());
    }

    internal ItemCollection GetGroup()
    {
        return this._FieldDictionary;
    }

    private void InitializeFieldDictionary(ItemCollection value)
    {
        _FieldDictionary = value;
    }

    internal DataField GetValueField()
    {
        return this._ProjectDataProp;
    }

    private void InitializeProjectDataProp(DataField value)
    {
        _ProjectDataProp = value;
    }

    internal String GetValueText()
    {
        return this.GetValueField().GetStringValue();
    }
}
