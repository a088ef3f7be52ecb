/// <summary>
/// A value wrapper around an unsigned 32-bit integer.
/// </summary>
internal sealed class UnsignedIntValue : ValueBase2
{
    internal uint Value;

    /// <summary>
    /// Constructs a new instance with an initial value of 0.
    /// </summary>
    public UnsignedIntValue()
    {
        Value = 0u;
    }

    /// <summary>
    /// Constructs a new instance with the specified initial value.
    /// </summary>
    public UnsignedIntValue(uint initialValue)
    {
        Value = initialValue;
    }

    /// <summary>
    /// Constructs a new instance with an initial value parsed from a string.
    /// </summary>
    public UnsignedIntValue(string from)
    {
        Parse(from);
    }

    /// <summary>
    /// Returns the contained value.
    /// </summary>
    internal uint GetValue()
    {
        return Value;
    }

    /// <summary>
    /// Sets the contained value.
    /// </summary>
    internal void SetValue(uint newValue)
    {
        Value = newValue;
    }

    /// <summary>
    /// Parses a string using the invariant culture and keeps the result.
    /// </summary>
    internal override void Parse(string from)
    {
        Value = System.Convert.ToUInt32(from, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the contained value to a string using the invariant culture.
    /// </summary>
    internal override string GetDisplayText()
    {
        return System.Convert.ToString(Value, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the contained value to a double.
    /// </summary>
    internal override double ToDouble()
    {
        return System.Convert.ToDouble((object)Value, (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the hash code of the contained value.
    /// </summary>
    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    /// <summary>
    /// True if the other object is an instance of this type holding the same value.
    /// </summary>
    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        UnsignedIntValue value = other as UnsignedIntValue;
        if (value == null)
        {
            return false;
        }
        return Value == value.Value;
    }

    /// <summary>
    /// True if the other instance holds the same value.
    /// </summary>
    internal bool IsEqualTo(UnsignedIntValue other)
    {
        return Value == other.Value;
    }

    /// <summary>
    /// Makes a copy of this instance.
    /// </summary>
    public override object Clone()
    {
        return new UnsignedIntValue(Value);
    }

    /// <summary>
    /// Takes over the value of another instance of this type.
    /// </summary>
    /// <exception cref="System.ArgumentException">The argument is not an instance of this type.</exception>
    internal override void CopyFrom(ValueBase2 from)
    {
        if (from.GetType() == typeof(UnsignedIntValue))
        {
            Value = (from as UnsignedIntValue).Value;
            return;
        }
        throw new System.ArgumentException(string.Concat(new object[] { ResourceStringTable.GetString(-386577749), ((object)Value).GetType(), ResourceStringTable.GetString(-386578287), from.GetType() }));
    }

    /// <summary>
    /// Sets the value from a boxed uint, ushort or byte; other types are ignored.
    /// </summary>
    internal override void SetRawValue(object from)
    {
        if (from.GetType() == typeof(uint))
        {
            Value = (uint)from;
            return;
        }
        if (from.GetType() == typeof(ushort))
        {
            Value = (ushort)from;
            return;
        }
        if (from.GetType() == typeof(byte))
        {
            Value = (byte)from;
        }
    }

    /// <summary>
    /// Returns the contained value boxed.
    /// </summary>
    internal override object GetBoxedValue()
    {
        return Value;
    }
}
