using System;
using System.Globalization;

internal sealed class DoubleValue : ValueBase2
{
    internal double Value;

    public DoubleValue()
    {
        Value = 0d;
    }

    public DoubleValue(double value)
    {
        Value = value;
    }

    internal double GetValue()
    {
        return Value;
    }

    internal void SetValue(double value)
    {
        Value = value;
    }

    internal override void Parse(string text)
    {
        Value = Convert.ToDouble(text, CultureInfo.InvariantCulture);
    }

    internal override string GetDisplayText()
    {
        return Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    internal override double ToDouble()
    {
        return Value;
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        DoubleValue other = obj as DoubleValue;
        if (other == null)
            return false;
        return Value.Equals(other.Value);
    }

    public override object Clone()
    {
        return new DoubleValue(Value);
    }

    internal override void CopyFrom(ValueBase2 obj)
    {
        if (obj.GetType() == typeof(DoubleValue))
            Value = (obj as DoubleValue).Value;
        else
            throw new ArgumentException(ResourceStringTable.GetString(-386577749) + typeof(double) + ResourceStringTable.GetString(-386578287) + obj.GetType());
    }

    /// <summary>
    /// Takes a double, float or decimal (the types TypeMappings maps here); other types are ignored.
    /// </summary>
    internal override void SetRawValue(object obj)
    {
        if (obj is double || obj is float || obj is decimal)
            Value = Convert.ToDouble(obj, CultureInfo.InvariantCulture);
    }

    internal override object GetBoxedValue()
    {
        return Value;
    }
}
