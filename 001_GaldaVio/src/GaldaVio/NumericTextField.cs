/// <summary>
///     地圖工作區縮放描述類。
/// </summary>
internal sealed class NumericTextField : ViewSettings2
{
    /// <summary>
    ///     描述縮放的精度。
    /// </summary>
    private DataField precisionField;

    /// <summary>
    ///     描述百分比的附加字符。
    /// </summary>
    private DataField styleField;

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    public NumericTextField()
        : this(string.Empty)
    {
    }

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    /// <param name="name">屬性名。</param>
    public NumericTextField(string name)
        : base(name)
    {
        this.SetPrecisionField(new DataField("Scaling", new IntValue(0)));
        this.AddItem(this.GetPrecisionField());

        this.GetPrecisionField().SetDirty(false);

        this.SetStyleField(new DataField("ScalingStyle", new StringValue()));
        this.AddItem(this.GetStyleField());

        this.GetStyleField().SetDirty(false);
    }

    /// <summary>
    ///     返回描述縮放的精度。
    /// </summary>
    /// <returns>描述縮放的精度。</returns>
    internal DataField GetPrecisionField()
    {
        return this.precisionField;
    }

    /// <summary>
    ///     設置描述縮放的精度。
    /// </summary>
    /// <param name="value">描述縮放的精度。</param>
    private void SetPrecisionField(DataField value)
    {
        precisionField = value;
    }

    /// <summary>
    ///     返回描述百分比的附加字符。
    /// </summary>
    /// <returns>描述百分比的附加字符。</returns>
    internal DataField GetStyleField()
    {
        return this.styleField;
    }

    /// <summary>
    ///     設置描述百分比的附加字符。
    /// </summary>
    /// <param name="value">描述百分比的附加字符。</param>
    private void SetStyleField(DataField value)
    {
        styleField = value;
    }

    /// <summary>
    ///     返回缺省標尺映射精度。
    /// </summary>
    /// <returns>缺省標尺映射精度。</returns>
    internal int GetPrecision()
    {
        return GetPrecisionField().GetIntValue();
    }

    /// <summary>
    ///     设置缺省标尺映射精度。
    /// </summary>
    /// <param name="value">标尺映射精度。</param>
    internal void SetPrecision(int value)
    {
        GetPrecisionField().SetIntValue(value);
    }

    /// <summary>
    ///     返回缺省标尺映射符。
    /// </summary>
    /// <returns>缺省标尺映射符。</returns>
    internal string GetStyle()
    {
        return this.GetStyleField().GetStringValue();
    }

    /// <summary>
    ///     设置缺省标尺映射符。
    /// </summary>
    /// <param name="value">标尺映射符。</param>
    internal void SetStyle(string value)
    {
        GetStyleField().SetStringValue(value);
    }

    /// <summary>
    /// 根據設置的精度和樣式设置标尺比例。
    /// </summary>
    /// <param name="value">比例。</param>
    internal void SetFormattedNumber(double value)
    {
        string formatted = value.ToString("f" + GetPrecision());

        if (GetStyle().Contains("##"))
        {
            this.GetTitleField().SetStringValue(GetStyle().Replace("##", formatted));
        }
        else
        {
            this.GetTitleField().SetStringValue((formatted + GetStyle()));
        }
    }

    /// <summary>
    ///     指定標題（此處不做處理）。
    /// </summary>
    /// <param name="title">標題。</param>
    internal override void AssignTitle(string title)
    {
    }
}
