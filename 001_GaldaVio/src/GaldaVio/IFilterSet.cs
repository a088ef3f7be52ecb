/// <summary>
/// Decides whether a value from a page file is a label (a key to be resolved) rather than the value itself.
/// </summary>
internal interface IFilterSet
{
    bool ApplyLabel(DataField field, string value);
}
