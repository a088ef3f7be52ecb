using System;

/// <summary>
/// A display part that shows a date and time.
/// </summary>
internal sealed class DateTimeInput : DomOperationDefaults
{
    private DataField dateField;

    public DateTimeInput()
        : this(string.Empty)
    {
    }

    public DateTimeInput(string name)
    {
        SetName(name);
        SetDateField(new DataField(ResourceStringTable.GetString(-386590072), new BlobValue()));
        AddItem(GetDateField());
    }

    internal DataField GetDateField()
    {
        return dateField;
    }

    private void SetDateField(DataField value)
    {
        dateField = value;
    }

    internal void SetDate(DateTime value)
    {
        GetDateField().SetDateValue(value);
    }
}
