using System.Collections;
using System.Collections.Specialized;

/// <summary>
/// A field that holds other fields, in the order they were added and keyed by their names.
/// Enumerating it gives a DictionaryEntry (name, field) per child.
/// </summary>
internal class ItemCollection : DataField, IEnumerable
{
    private readonly OrderedDictionary items = new OrderedDictionary();

    public ItemCollection()
        : this(true)
    {
    }

    public ItemCollection(bool enforceType)
        : base(null, null, enforceType)
    {
    }

    internal override bool IsContainer()
    {
        return true;
    }

    internal DataField this[int index]
    {
        get { return (DataField)items[index]; }
    }

    internal void AddItem(DataField item)
    {
        items.Add(item.GetName(), item);
        item.SetOwner(this);
    }

    internal void InsertItem(int index, DataField item)
    {
        items.Insert(index, item.GetName(), item);
        item.SetOwner(this);
    }

    internal DataField FindItem(string name)
    {
        return (DataField)items[name];
    }

    internal int GetCount()
    {
        return items.Count;
    }

    internal void Remove(string name)
    {
        items.Remove(name);
    }

    internal void RemoveItemAt(int index)
    {
        items.RemoveAt(index);
    }

    public IEnumerator GetEnumerator()
    {
        return items.GetEnumerator();
    }
}
