using System;
using System.Globalization;

internal sealed class StringValue : ValueBase2
{
    internal string Value;

    public StringValue()
    {
        Value = string.Empty;
    }

    public StringValue(string value)
    {
        Value = value;
    }

    internal string GetValue()
    {
        return Value;
    }

    internal void SetValue(string value)
    {
        Value = value;
    }

    internal override void Parse(string text)
    {
        Value = text;
    }

    internal override string GetDisplayText()
    {
        return Value;
    }

    internal override double ToDouble()
    {
        return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
    }

    public override int GetHashCode()
    {
        return Value == null ? 0 : Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        StringValue other = obj as StringValue;
        if (other == null)
            return false;
        return string.Equals(Value, other.Value);
    }

    public override object Clone()
    {
        return new StringValue(Value);
    }

    internal override void CopyFrom(ValueBase2 obj)
    {
        if (obj.GetType() == typeof(StringValue))
            Value = (obj as StringValue).Value;
        else
            throw new ArgumentException(ResourceStringTable.GetString(-386577749) + typeof(string) + ResourceStringTable.GetString(-386578287) + obj.GetType());
    }

    internal override void SetRawValue(object obj)
    {
        if (obj is string)
            Value = (string)obj;
    }

    internal override object GetBoxedValue()
    {
        return Value;
    }
}
