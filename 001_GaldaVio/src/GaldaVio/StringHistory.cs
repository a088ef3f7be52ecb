/*
 * Last-in, first-out stack of strings that drops its oldest entry once it grows past 100.
 */
using System.Collections.Generic;

internal sealed class StringHistory
{
    internal IList<string> Items;
    internal StringHistory()
    {
        Items = new List<string>();
    }


    internal int GetCount()
    {
        return Items.Count;
    }

    internal bool IsEmpty()
    {
        return GetCount() <= 0;
    }

    internal void Push(string details)
    {
        // The check runs before adding, so the list never exceeds 101 items: at 101, one item is
        // removed and one is added.
        if (GetCount() > 100)
        {
            Items.RemoveAt(0);
        }
        Items.Add(details);
    }

    internal string Pop()
    {
        // Popping an empty history returns null instead of throwing.
        if (IsEmpty())
            return (null);

        string details = Items[Items.Count - 1];
        Items.RemoveAt(Items.Count - 1);
        return details;
    }

    internal void Clear()
    {
        if (IsEmpty())
            return;
        Items.Clear();
    }
}
