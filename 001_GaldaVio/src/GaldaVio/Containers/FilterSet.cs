/// <summary>
/// Page file values that start with the label mark are labels: the field keeps the label and its rule
/// resolves it into the value.
/// </summary>
internal sealed class FilterSet : IFilterSet
{
    private IFilterRule rule;

    internal FilterSet(IFilterRule rule)
    {
        this.rule = rule;
    }

    public bool ApplyLabel(DataField field, string value)
    {
        if (value == null || !value.StartsWith(ResourceStringTable.GetString(-386564117)) || !(field.GetValue() is StringValue))
        {
            return false;
        }
        field.SetLabel(value);
        rule.ResolveLabel(field);
        return true;
    }
}
