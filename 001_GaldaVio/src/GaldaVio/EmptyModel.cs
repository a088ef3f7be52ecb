/// <summary>
/// 空模型類。
/// </summary>
internal sealed class EmptyModel
{
    /// <summary>
    /// 初始化類的新實例。
    /// </summary>
    public EmptyModel()
    {
    }
}
