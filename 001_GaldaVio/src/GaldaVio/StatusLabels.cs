/// <summary>
///     Symbol圖形狀態屬性描述類。
/// </summary>
internal sealed class StatusLabels : CodeNameMap
{
    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    internal StatusLabels()
    {
        this.AddEntry(1, "示示");
        this.AddEntry(2, "未聯");
        this.AddEntry(3, "開啟");
        this.AddEntry(4, "關閉");

        SetSelectedCode(1);
    }

    /// <summary>
    ///     單例。
    /// </summary>
    private static readonly StatusLabels Instance = new StatusLabels();

    /// <summary>
    ///     返回單例。
    /// </summary>
    internal static StatusLabels GetInstance()
    {
        // Every caller shares this one instance, so changing its selected code affects all of
        // them.
        return Instance;
    }
}
