using System;

/// <summary>
/// A row of a table by its index and its time.
/// </summary>
internal sealed class IndexedItem
{
    private TimedValueItem item;
    private int index;

    internal IndexedItem(BlobValue time, int index)
    {
        item = new TimedValueItem(time.GetValue(), Guid.Empty, Guid.Empty, time);
        this.index = index;
    }

    internal TimedValueItem GetItem()
    {
        return item;
    }

    internal int GetIndex()
    {
        return index;
    }
}
