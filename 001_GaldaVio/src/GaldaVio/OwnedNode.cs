/// <summary>
/// 登錄類型對象外掛程式類封裝了類型實例。
/// </summary>
internal sealed class OwnedNode : ItemCollection
{
    /// <summary>
    /// 登錄類實例。
    /// </summary>
    internal DataField owner;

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
        SetOwner(node);
    }

    /// <summary>
    /// 返回登錄類實例。
    /// </summary>
    /// <returns>登錄類實例。</returns>
    internal ElementNode GetOwner4()
    {
        return this.owner as ElementNode;
    }

    /// <summary>
    /// 設置登錄類實例
    /// </summary>
    /// <param name="node">登錄類實例。</param>
    internal void SetOwner(ElementNode node)
    {
        if ((object)node != (object)this.owner)
        {
            if (this.owner != null)
            {
                this.Remove(this.owner.GetName());
            }
        }

        this.owner = node;

        if (this.owner != null)
        {
            this.AddItem(this.owner);
        }
    }
}
