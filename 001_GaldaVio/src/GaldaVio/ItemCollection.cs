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

    internal bool ContainsItem(string name)
    {
        return items.Contains(name);
    }

    /// <summary>
    /// Puts a field under a name, in place of the field held under that name so far.
    /// </summary>
    internal void SetItem(string name, DataField item)
    {
        items[name] = item;
        item.SetOwner(this);
    }

    /// <summary>
    /// Takes over the values of the fields of another collection that this one holds under the same names
    /// (nested collections field by field); the name and the id of a node stay its own.
    /// </summary>
    internal void MergeFrom(ItemCollection other)
    {
        foreach (DictionaryEntry entry in other)
        {
            string name = entry.Key as string;
            DataField source = entry.Value as DataField;
            DataField target = FindItem(name);
            if (target == null || source == null || name == ResourceStringTable.GetString(-386572628) || name == ResourceStringTable.GetString(-386575970))
            {
                continue;
            }
            if (target is ItemCollection && source is ItemCollection)
            {
                (target as ItemCollection).MergeFrom(source as ItemCollection);
            }
            else if (!target.IsContainer() && !source.IsContainer())
            {
                target.MergeFrom(source);
            }
        }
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
