using System;

internal sealed class ResourceResolver : IFilterRule
{
    private IStringResolver _resolver;

    internal ResourceResolver(IStringResolver resolver)
    {
        this._resolver = resolver;
    }

    public bool Matches(DataField pa)
    {
        if (pa.GetValue() is StringValue && pa.GetLabel() != null && !pa.GetLabel().Equals(string.Empty))
        {
            string copyTarget = this._resolver.Resolve(pa.GetLabel());
            if (copyTarget != null)
            {
                pa.SetStringValue(copyTarget);
                return true;
            }
        }
        return false;
    }
}
