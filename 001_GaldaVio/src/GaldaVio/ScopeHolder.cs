internal sealed class ScopeHolder
{
    internal sealed class LeafScope
    {
        internal sealed class InnerScope
        {
        }
    }

    internal sealed class SiblingScope
    {
    }

    internal sealed class ExtraScope
    {
    }
}
