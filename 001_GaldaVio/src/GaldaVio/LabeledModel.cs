using System.Collections.Generic;

/// <summary>
/// 常規屬性描述類。
/// </summary>
internal sealed class LabeledModel : ClientScriptCall
{
    /// <summary>
    /// 屬性名稱。
    /// </summary>
    private string command;

    /// <summary>
    /// 初始化類的新實例。
    /// </summary>
    /// <param name="values">版本。</param>
    /// <param name="command">屬性名稱。</param>
    public LabeledModel(IDictionary<string, object> values, string command)
        : base(string.Empty, values)
    {
        SetCommand(command);
    }

    /// <summary>
    /// 返回屬性名稱字符串。
    /// </summary>
    /// <returns>屬性名稱字符串。</returns>
    internal string GetCommand()
    {
        return command;
    }

    /// <summary>
    /// 設置屬性名稱。
    /// </summary>
    /// <param name="value">屬性名稱字符串。</param>
    private void SetCommand(string value)
    {
        command = value;
    }
}
