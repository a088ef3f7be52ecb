using System.Collections.Generic;

/// <summary>
///     地圖工作區狀態描述類。
/// </summary>
internal sealed class DictionaryModel : ClientScriptCall
{
    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    /// <param name="values">版本信息。</param>
    public DictionaryModel(IDictionary<string, object> values)
        : base(string.Empty, values)
    {
    }
}
