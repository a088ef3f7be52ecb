using System;

/// <summary>
///     幾何元素（類型）變更事件數據類。
/// </summary>
internal sealed class ItemEventArgs : EventArgs
{
    /// <summary>
    ///     元素。
    /// </summary>
    private ElementNode item;

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    /// <param name="item">元素。</param>
    internal ItemEventArgs(ElementNode item)
    {
        // The element is stored as given with no null check, so GetItem can return null.
        this.item = item;
    }

    /// <summary>
    ///     返回元素。
    /// </summary>
    /// <returns>元素。</returns>
    internal ElementNode GetItem()
    {
        return this.item;
    }
}
