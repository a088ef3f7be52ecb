using System;

/// <summary>
/// A scalar value: parsed from and formatted to text, convertible to a number and to the boxed CLR value.
/// </summary>
internal abstract class ValueBase2 : ValueBase, ICloneable
{
    public abstract object Clone();

    internal abstract void CopyFrom(ValueBase2 other);

    internal abstract object GetBoxedValue();

    /// <summary>
    /// Sets the value from a boxed CLR value of a type that TypeMappings maps to this class.
    /// </summary>
    internal abstract void SetRawValue(object value);

    internal abstract void Parse(string text);

    internal abstract string GetDisplayText();

    internal abstract double ToDouble();

    internal override object GetRawData()
    {
        return GetBoxedValue();
    }

    internal override void SetRawData(object value)
    {
        SetRawValue(value);
    }
}
