using System;

internal sealed class GuidPairKey
{
    internal readonly DataField firstId = new DataField(ResourceStringTable.GetString(-386576884), new GuidValue());
    internal readonly DataField secondId = new DataField(ResourceStringTable.GetString(-386576838), new GuidValue());

    internal GuidPairKey(Guid first, Guid second)
    {
        firstId.SetGuidValue(first);
        secondId.SetGuidValue(second);
    }

    internal Guid GetFirstId()
    {
        return firstId.GetGuidValue();
    }

    internal Guid GetSecondId()
    {
        return secondId.GetGuidValue();
    }

    public override int GetHashCode()
    {
        return firstId.GetGuidValue().GetHashCode() ^ secondId.GetGuidValue().GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        GuidPairKey other = obj as GuidPairKey;
        if (other == null)
        {
            return false;
        }

        if (firstId.GetGuidValue().Equals(other.firstId.GetGuidValue()))
        {
            return secondId.GetGuidValue().Equals(other.secondId.GetGuidValue());
        }

        return false;
    }

    internal bool IsSamePair(GuidPairKey other)
    {
        if (other == null)
        {
            return false;
        }

        if (firstId.GetGuidValue().Equals(other.firstId.GetGuidValue()))
        {
            return secondId.GetGuidValue().Equals(other.secondId.GetGuidValue());
        }

        return false;
    }
}
