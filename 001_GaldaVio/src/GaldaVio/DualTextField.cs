/// <summary>
///     美工圖文字屬性描述類。
/// </summary>
internal sealed class DualTextField : LifecycleNode
{
    /// <summary>
    ///     文本内容。
    /// </summary>
    private DataField primary;

    /// <summary>
    ///     複製來源。
    /// </summary>
    private DataField secondary;

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    public DualTextField()
        : this(string.Empty)
    {
    }

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    /// <param name="name">屬性名。 </param>
    public DualTextField(string name)
    {
        // Both fields are created here and every constructor chains to this one, so GetPrimary and
        // GetSecondary never return null.
        this.SetName(name);

        // The primary field is added before the secondary one; keep this order wherever item order
        // matters.
        this.SetPrimary(new DataField("Text", new StringValue("B情")));
        this.AddItem(this.GetPrimary());

        this.SetSecondary(new DataField("t", new StringValue("照")));
        this.AddItem(this.GetSecondary());

        this.GetSecondary().SetNote(string.Empty);
    }

    /// <summary>
    ///     返回文本内容。
    /// </summary>
    /// <returns>文本内容。</returns>
    internal DataField GetPrimary()
    {
        return this.primary;
    }

    /// <summary>
    ///     設置文本内容。
    /// </summary>
    /// <param name="field">文本内容。</param>
    private void SetPrimary(DataField field)
    {
        primary = field;
    }

    /// <summary>
    ///     返回複製來源。
    /// </summary>
    /// <returns>複製來源。</returns>
    internal DataField GetSecondary()
    {
        return this.secondary;
    }

    /// <summary>
    ///     設置複製來源。
    /// </summary>
    /// <param name="field">複製來源。</param>
    private void SetSecondary(DataField field)
    {
        secondary = field;
    }

    /// <summary>
    ///     返回文本内容。
    /// </summary>
    /// <returns>文本内容。</returns>
    internal string GetPrimaryText()
    {
        return this.GetPrimary().GetStringValue();
    }

    /// <summary>
    ///     設置文本内容。
    /// </summary>
    /// <param name="text">文本内容。</param>
    internal void SetPrimaryText(string text)
    {
        // Changes the value inside the existing DataField instead of replacing it, so the object
        // passed to AddItem carries the new text.
        GetPrimary().SetStringValue(text);
    }

    /// <summary>
    ///     返回複製源。
    /// </summary>
    /// <returns>複製源。</returns>
    internal string GetSecondaryText()
    {
        return this.GetSecondary().GetStringValue();
    }

    /// <summary>
    ///     設置複製源。
    /// </summary>
    /// <param name="text">複製源。</param>
    internal void SetSecondaryText(string text)
    {
        GetSecondary().SetStringValue(text);
    }
}
