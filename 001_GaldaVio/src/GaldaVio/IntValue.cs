/*
 * Wraps a single int as a ValueBase2, converts it to and from text and double with the invariant
 * culture, and supports equality, cloning and copying between values.
 */
using System;
using System.Globalization;

internal sealed class IntValue : ValueBase2
{
    internal int Value;

    #region Constructors
    public IntValue()
    {
        Value = 0;
    }
    public IntValue(int value)
    {
        Value = value;
    }
    /// <summary>
    /// This constructor can throw if the text is not an invariant-culture integer.
    /// </summary>
    public IntValue(string value)
    {
        Parse(value);
    }
    #endregion Constructors

    #region Getters and setters
    internal int GetValue()
    {
        return Value;
    }

    internal void SetValue(int value)
    {
        Value = value;
    }
    #endregion Getters and setters

    #region Overrides
    /// <summary>
    /// Convert.ToInt32 throws FormatException for non-numeric text and OverflowException outside
    /// the int range, for example "2147483648". A null string yields 0.
    /// </summary>
    internal override void Parse(string value)
    {
        Value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    internal override string GetDisplayText()
    {
        return Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    internal override double ToDouble()
    {
        return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Hashing and Equals both use only Value, so equal IntValues hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return (Value.GetHashCode());
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        IntValue intObj = obj as IntValue;
        if (intObj == null)
            return false;
        else
            return (Value == intObj.Value);
    }

    /// <summary>
    /// Unlike Equals, this method needs a non-null argument, because it reads obj.Value directly.
    /// </summary>
    internal bool EqualsValue(IntValue obj)
    {
        return (Value == obj.Value);
    }

    public override object Clone()
    {
        return (new IntValue(Value));
    }

    /// <summary>
    /// Only an IntValue is accepted; any other ValueBase2 raises ArgumentException.
    /// </summary>
    internal override void CopyFrom(ValueBase2 obj)
    {
        if (obj.GetType() == typeof(IntValue))
            Value = (obj as IntValue).Value;

        else
            throw new ArgumentException(ResourceStringTable.GetString(-386577749) + Value.GetType() + ResourceStringTable.GetString(-386578287) + obj.GetType());
    }

    /// <summary>
    /// Matches on the exact runtime type: int, short and sbyte are widened to int. Any other type,
    /// such as long or byte, leaves Value unchanged.
    /// </summary>
    internal override void SetRawValue(Object obj)
    {
        if (obj.GetType() == typeof(int))
            Value = (int)obj;
        else if (obj.GetType() == typeof(short))
            Value = (short)obj;
        else if (obj.GetType() == typeof(sbyte))
            Value = (sbyte)obj;
    }

    internal override Object GetBoxedValue()
    {
        return (Value);
    }
    #endregion Overrides
}
