/// <summary>
/// A rule that resolves the label of a field into its value; true when it did.
/// </summary>
internal interface IFilterRule
{
    bool ResolveLabel(DataField field);
}
