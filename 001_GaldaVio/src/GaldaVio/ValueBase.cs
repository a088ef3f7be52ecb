/// <summary>
/// Root of everything that can be the value of a DataField: the scalar values and the fields themselves.
/// </summary>
internal abstract class ValueBase
{
    internal abstract object GetRawData();

    internal abstract void SetRawData(object value);

    /// <summary>
    /// True for a field that holds other fields (an ItemCollection).
    /// </summary>
    internal virtual bool IsContainer()
    {
        return false;
    }
}
