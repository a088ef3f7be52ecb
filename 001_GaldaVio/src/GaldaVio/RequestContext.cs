using System.Collections.Generic;

/// <summary>
/// Web服务描述类。
/// </summary>
internal sealed class RequestContext : ContextEventArgs
{
    /// <summary>
    /// 请求参数集。
    /// </summary>
    private IDictionary<string, object> values;

    /// <summary>
    /// 请求数据集。
    /// </summary>
    private IList<TimedKey> items;

    /// <summary>
    /// 执行结果。
    /// </summary>
    private object payload;

    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    /// <param name="collection">元素。</param>
    internal RequestContext(ItemCollection collection)
        : base(collection)
    {
    }

    /// <summary>
    /// 返回请求参数集。
    /// </summary>
    /// <returns>请求参数集。</returns>
    internal IDictionary<string, object> GetValues()
    {
        // The constructor sets none of values, items or payload, so each getter returns null until
        // its setter is called.
        return values;
    }

    /// <summary>
    /// 设置请求参数集。
    /// </summary>
    /// <param name="value">请求参数集。</param>
    internal void SetValues(IDictionary<string, object> value)
    {
        // The setters keep the given reference, so later changes the caller makes to that
        // collection show through the getters.
        values = value;
    }

    /// <summary>
    /// 返回请求数据集。
    /// </summary>
    /// <returns>请求数据集。</returns>
    internal IList<TimedKey> GetItems()
    {
        return items;
    }

    /// <summary>
    /// 设置请求数据集。
    /// </summary>
    /// <param name="value">请求数据集。</param>
    internal void SetItems(IList<TimedKey> value)
    {
        items = value;
    }

    /// <summary>
    /// 返回执行结果。
    /// </summary>
    /// <returns>执行结果。</returns>
    internal object GetPayload()
    {
        return payload;
    }
    /// <summary>
    /// 设置执行结果。
    /// </summary>
    /// <param name="value">执行结果。</param>
    internal void SetPayload(object value)
    {
        payload = value;
    }
}
