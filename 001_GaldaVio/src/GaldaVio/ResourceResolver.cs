using System;

internal sealed class ResourceResolver : IFilterRule
{
    private IStringResolver _resolver;

    internal ResourceResolver(IStringResolver resolver)
    {
        this._resolver = resolver;
    }

    public bool ResolveLabel(DataField field)
    {
        if (field.GetValue() is StringValue && field.GetLabel() != null && !field.GetLabel().Equals(string.Empty))
        {
            string text = this._resolver.Resolve(field.GetLabel());
            if (text != null)
            {
                field.SetStringValue(text);
                return true;
            }
        }
        return false;
    }
}
