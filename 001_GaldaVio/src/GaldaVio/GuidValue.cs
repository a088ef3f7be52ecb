using System;

/// <summary>
///     Guid屬性元素。
/// </summary>
internal sealed class GuidValue : ValueBase2
{
    /// <summary>
    ///     源Guid值。
    /// </summary>
    internal Guid guidValue;

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    public GuidValue()
    {
        guidValue = default(Guid);
    }

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    /// <param name="guid">Guid值。</param>
    public GuidValue(Guid guid)
    {
        guidValue = guid;
    }

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    /// <param name="text">源字符串。</param>
    public GuidValue(string text)
    {
        this.Parse(text);
    }

    /// <summary>
    /// 返回Guid值。
    /// </summary>
    /// <returns>Guid值。</returns>
    internal Guid GetValue()
    {
        return guidValue;
    }

    /// <summary>
    /// 設置Guid值。
    /// </summary>
    /// <param name="guid">Guid值。</param>
    internal void SetValue(Guid guid)
    {
        guidValue = guid;
    }

    /// <summary>
    /// 以字符串設置值。
    /// </summary>
    /// <param name="text">字符串。</param>
    internal override void Parse(string text)
    {
        guidValue = new Guid(text);
    }

    /// <summary>
    /// 將當前值轉換為字符串。
    /// </summary>
    /// <returns>值轉換字符串</returns>
    internal override string GetDisplayText()
    {
        return guidValue.ToString();
    }

    /// <summary>
    /// 將當前值轉換為double類型值。
    /// </summary>
    /// <returns>double類型值。</returns>
    internal override double ToDouble()
    {
        throw new InvalidOperationException("Gui" + " c" + "或Double.");
    }

    /// <summary>
    /// 返回當前Guid的哈希碼。
    /// </summary>
    /// <returns>哈希碼。</returns>
    public override int GetHashCode()
    {
        return guidValue.GetHashCode();
    }

    /// <summary>
    /// 確定指定的物件是否等於當前物件值。
    /// </summary>
    /// <param name="obj">该对象。 </param>
    /// <returns>如果與當前實例相等，真實。否则，否。</returns>
    public override bool Equals(object obj)
    {
        GuidValue other;

        if (obj == null)
        {
            return false;
        }

        other = obj as GuidValue;

        if (other == null)
        {
            return false;
        }

        return (guidValue.Equals(other.guidValue));
    }

    /// <summary>
    /// 确定指定对象的值是否等于当前实例值。
    /// </summary>
    /// <param name="value">该值。</param>
    /// <returns>如果与当前实例相等那么返回真实，否则为否。</returns>
    internal bool EqualsValue(GuidValue value)
    {
        return (guidValue.Equals(value.guidValue));
    }

    /// <summary>
    /// 複製元素。
    /// </summary>
    /// <returns>複製后的元素。</returns>
    public override object Clone()
    {
        return new GuidValue(guidValue);
    }

    /// <summary>
    /// 拷貝。
    /// </summary>
    /// <param name="other">拷貝對象。</param>
    internal override void CopyFrom(ValueBase2 other)
    {
        if (other.GetType() == typeof(GuidValue))
        {
            //复制
            this.guidValue = ((GuidValue)other).guidValue;
        }
        else
        {
            throw new ArgumentException("o "
                                        + this.guidValue.GetType() + ","
                                        + "or" + other.GetType());
        }
    }

    /// <summary>
    /// 用一個object設置值的方法。
    /// </summary>
    /// <param name="value">object類型。</param>
    internal override void SetRawValue(object value)
    {
        this.guidValue = (Guid)value;
    }

    /// <summary>
    /// 返回裝箱后的值。
    /// </summary>
    /// <returns>元素。</returns>
    internal override object GetBoxedValue()
    {
        return this.guidValue;
    }
}
