/// <summary>
/// 登錄類型對象外掛程式類封裝了類型實例。
/// </summary>
internal sealed class OwnedNode : ItemCollection
{
    /// <summary>
    /// 登錄類實例。
    /// </summary>
    internal DataField element;

    /// <summary>
    /// 初始化類的新實例。
    /// </summary>
    public OwnedNode()
        : this(null)
    {
    }

    /// <summary>
    /// 初始化類的新實例。
    /// </summary>
    /// <param name="node">登錄類實例。</param>
    public OwnedNode(ElementNode node)
    {
        SetElement(node);
    }

    /// <summary>
    /// 返回登錄類實例。
    /// </summary>
    /// <returns>登錄類實例。</returns>
    internal ElementNode GetElement()
    {
        return this.element as ElementNode;
    }

    /// <summary>
    /// 設置登錄類實例
    /// </summary>
    /// <param name="node">登錄類實例。</param>
    internal void SetElement(ElementNode node)
    {
        if ((object)node != (object)this.element)
        {
            if (this.element != null)
            {
                this.Remove(this.element.GetName());
            }
        }

        this.element = node;

        if (this.element != null)
        {
            this.AddItem(this.element);
        }
    }
}
