/// <summary>
/// A client message with numbers: a channel index (quantity) and up to eight values; a value the client
/// did not send is NaN.
/// </summary>
internal sealed class NumericFieldGroup : ValueChangeArgs
{
    private DataField quantity;
    private DataField width;
    private DataField height;
    private DataField depth;
    private DataField weight;
    private DataField length;
    private DataField margin;
    private DataField offset;
    private DataField radius;

    public NumericFieldGroup()
    {
        quantity = AddNumber(-386500760, new IntValue(0));
        width = AddNumber(-386500702, new DoubleValue(double.NaN));
        height = AddNumber(-386500703, new DoubleValue(double.NaN));
        depth = AddNumber(-386500761, new DoubleValue(double.NaN));
        weight = AddNumber(-386500762, new DoubleValue(double.NaN));
        length = AddNumber(-386500763, new DoubleValue(double.NaN));
        margin = AddNumber(-386500764, new DoubleValue(double.NaN));
        offset = AddNumber(-386500765, new DoubleValue(double.NaN));
        radius = AddNumber(-386500766, new DoubleValue(double.NaN));
    }

    private DataField AddNumber(int nameId, ValueBase value)
    {
        DataField field = new DataField(ResourceStringTable.GetString(nameId), value);
        GetGroup().AddItem(field);
        return field;
    }

    internal int QuantityValue()
    {
        return quantity.GetIntValue();
    }

    internal double WidthValue()
    {
        return width.GetDoubleValue();
    }

    internal double HeightValue()
    {
        return height.GetDoubleValue();
    }

    internal double DepthValue()
    {
        return depth.GetDoubleValue();
    }

    internal double WeightValue()
    {
        return weight.GetDoubleValue();
    }

    internal double LengthValue()
    {
        return length.GetDoubleValue();
    }

    internal double MarginValue()
    {
        return margin.GetDoubleValue();
    }

    internal double OffsetValue()
    {
        return offset.GetDoubleValue();
    }

    internal double RadiusValue()
    {
        return radius.GetDoubleValue();
    }
}
