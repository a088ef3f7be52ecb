/// <summary>
/// A node of a page: a named set of fields that belongs to the project settings of its session and goes
/// through the steps the loader and the page cache run on it (Initialize, LoadAttributes, Add, GoLive,
/// Remove, Dispose). Its name and its id are fields of their own, so the page file can set them.
/// </summary>
internal abstract class LifecycleNode : ItemCollection
{
    internal IProjectSettings owner;

    internal DataField nameItem = new DataField(ResourceStringTable.GetString(-386572628), new StringValue());

    internal DataField idItem = new DataField(ResourceStringTable.GetString(-386575970), new StringValue());

    protected LifecycleNode()
        : base(false)
    {
        AddItem(nameItem);
        AddItem(idItem);
    }

    /// <summary>
    /// The node's name; a node the page file gives only an id goes by its id.
    /// </summary>
    internal override string GetName()
    {
        return nameItem.GetStringValue() != string.Empty ? nameItem.GetStringValue() : idItem.GetStringValue();
    }

    internal override void SetName(string name)
    {
        // the base constructor names the field before this node exists: it starts unnamed
        nameItem.SetStringValue(name ?? string.Empty);
    }

    /// <summary>
    /// The node's id (the client's key for it); a node the page file gives only a name goes by its name.
    /// </summary>
    internal string GetId()
    {
        return idItem.GetStringValue() != string.Empty ? idItem.GetStringValue() : nameItem.GetStringValue();
    }

    internal IProjectSettings GetSettings()
    {
        return owner;
    }

    public virtual void SetSettings(IProjectSettings settings)
    {
        owner = settings;
    }

    internal void AssignValue(DataField field, string value)
    {
        field.SetStringValue(value);
    }

    internal virtual void Initialize()
    {
    }

    internal virtual void LoadAttributes()
    {
    }

    internal virtual void Add()
    {
    }

    internal virtual void GoLive()
    {
    }

    internal virtual void Remove()
    {
    }

    internal virtual void Dispose()
    {
    }
}
