using System;

/// <summary>
///    Event data carrying the document whose item changed.
/// </summary>
internal sealed class ItemChangedEventArgs : EventArgs
{
    /// <summary>
    ///    The changed document.
    /// </summary>
    internal DomDocument item;

    /// <summary>
    ///    Initializes a new instance of the <see cref="ItemChangedEventArgs"/> class.
    /// </summary>
    /// <param name="changedItem">The changed document.</param>
    internal ItemChangedEventArgs(DomDocument changedItem)
    {
        // No null check. The field is internal, so GetItem returns whatever value assembly code
        // last wrote to it.
        this.item = changedItem;
    }

    /// <summary>
    ///    Gets the changed document.
    /// </summary>
    /// <returns>The changed document.</returns>
    internal DomDocument GetItem()
    {
        return this.item;
    }
}
