using System.Collections.Generic;

/// <summary>
/// 常規屬性描述類。
/// </summary>
internal sealed class LabeledModel : ClientScriptCall
{
    /// <summary>
    /// 屬性名稱。
    /// </summary>
    private string label;

    /// <summary>
    /// 初始化類的新實例。
    /// </summary>
    /// <param name="values">版本。</param>
    /// <param name="name">屬性名稱。</param>
    public LabeledModel(IDictionary<string, object> values, string name)
        : base(string.Empty, values)
    {
        SetLabel(name);
    }

    /// <summary>
    /// 返回屬性名稱字符串。
    /// </summary>
    /// <returns>屬性名稱字符串。</returns>
    internal string GetLabel()
    {
        return label;
    }

    /// <summary>
    /// 設置屬性名稱。
    /// </summary>
    /// <param name="value">屬性名稱字符串。</param>
    private void SetLabel(string value)
    {
        label = value;
    }
}
