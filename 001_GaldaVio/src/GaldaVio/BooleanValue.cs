using System;
using System.Globalization;

internal sealed class BooleanValue : ValueBase2
{
    internal bool Value;

    public BooleanValue()
    {
        Value = false;
    }

    public BooleanValue(bool value)
    {
        Value = value;
    }

    internal bool GetValue()
    {
        return Value;
    }

    internal void SetValue(bool value)
    {
        Value = value;
    }

    internal override void Parse(string text)
    {
        Value = Convert.ToBoolean(text, CultureInfo.InvariantCulture);
    }

    internal override string GetDisplayText()
    {
        return Value ? bool.TrueString.ToLowerInvariant() : bool.FalseString.ToLowerInvariant();
    }

    internal override double ToDouble()
    {
        return Value ? 1d : 0d;
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        BooleanValue other = obj as BooleanValue;
        if (other == null)
            return false;
        return Value == other.Value;
    }

    public override object Clone()
    {
        return new BooleanValue(Value);
    }

    internal override void CopyFrom(ValueBase2 obj)
    {
        if (obj.GetType() == typeof(BooleanValue))
            Value = (obj as BooleanValue).Value;
        else
            throw new ArgumentException(ResourceStringTable.GetString(-386577749) + typeof(bool) + ResourceStringTable.GetString(-386578287) + obj.GetType());
    }

    internal override void SetRawValue(object obj)
    {
        if (obj is bool)
            Value = (bool)obj;
    }

    internal override object GetBoxedValue()
    {
        return Value;
    }
}
