using System;
using System.Globalization;

/// <summary>
/// A date and time value.
/// </summary>
internal sealed class BlobValue : ValueBase2
{
    /// <summary>
    /// Text form used for display and in the database; it keeps the full precision and the kind.
    /// </summary>
    private const string RoundTripFormat = "o";

    internal DateTime Value;

    public BlobValue()
    {
        Value = DateTime.MinValue;
    }

    public BlobValue(DateTime value)
    {
        Value = value;
    }

    public BlobValue(string text)
    {
        Parse(text);
    }

    internal DateTime GetValue()
    {
        return Value;
    }

    internal void SetValue(DateTime value)
    {
        Value = value;
    }

    /// <summary>
    /// The value as it is stored in a database column.
    /// </summary>
    internal string ToDatabaseValue()
    {
        return GetDisplayText();
    }

    internal override void Parse(string text)
    {
        Value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    internal override string GetDisplayText()
    {
        return Value.ToString(RoundTripFormat, CultureInfo.InvariantCulture);
    }

    internal override double ToDouble()
    {
        return Value.ToOADate();
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        BlobValue other = obj as BlobValue;
        if (other == null)
            return false;
        return Value == other.Value;
    }

    public override object Clone()
    {
        return new BlobValue(Value);
    }

    internal override void CopyFrom(ValueBase2 obj)
    {
        if (obj.GetType() == typeof(BlobValue))
            Value = (obj as BlobValue).Value;
        else
            throw new ArgumentException(ResourceStringTable.GetString(-386577749) + typeof(DateTime) + ResourceStringTable.GetString(-386578287) + obj.GetType());
    }

    internal override void SetRawValue(object obj)
    {
        if (obj is DateTime)
            Value = (DateTime)obj;
    }

    internal override object GetBoxedValue()
    {
        return Value;
    }
}
