using System;
using System.Globalization;
using Xunit;

public class ValueTests
{
    public static TheoryData<object, string> TextOfEachType = new TheoryData<object, string>
    {
        { new IntValue(), "-42" },
        { new UnsignedIntValue(), "4000000000" },
        { new DoubleValue(), "0.25" },
        { new BooleanValue(), "true" },
        { new StringValue(), "Kitchen light" },
        { new GuidValue(), "6f9619ff-8b86-d011-b42d-00c04fc964ff" },
        { new BlobValue(), "2026-12-10T14:19:15.1234567Z" },
    };

    [Theory]
    [MemberData(nameof(TextOfEachType))]
    public void EachValueTypeParsesAndFormatsItsTextThroughDataField(object value, string text)
    {
        DataField field = new DataField("f", (ValueBase2)value);
        int changes = 0;
        field.AddValueChangedHandler((sender, e) => changes++);

        field.SetDisplayText(text);
        field.SetDisplayText(text);

        Assert.Equal(text, field.GetDisplayText());
        Assert.Equal(1, changes);
        Assert.NotSame(value, field.GetValue());
    }

    [Fact]
    public void ConverterFactoryMapsStationValuesToValueTypes()
    {
        Assert.Equal(7, ((IntValue)ValueConverterFactory.Instance.CreateFromValue((short)7)).GetValue());
        Assert.Equal(200u, ((UnsignedIntValue)ValueConverterFactory.Instance.CreateFromValue((byte)200)).GetValue());
        Assert.Equal(1.5, ((DoubleValue)ValueConverterFactory.Instance.CreateFromValue(1.5f)).GetValue());
        Assert.True(((BooleanValue)ValueConverterFactory.Instance.CreateFromValue(true)).GetValue());
        Assert.Equal("on", ((StringValue)ValueConverterFactory.Instance.CreateFromValue("on")).GetValue());
        Guid id = Guid.NewGuid();
        Assert.Equal(id, ((GuidValue)ValueConverterFactory.Instance.CreateFromValue(id)).GetValue());
        DateTime time = new DateTime(2026, 12, 10, 8, 0, 0, DateTimeKind.Utc);
        Assert.Equal(time, ((BlobValue)ValueConverterFactory.Instance.CreateFromValue(time)).GetValue());
        Assert.Null(ValueConverterFactory.Instance.CreateFromValue(5L));
        Assert.IsType<DoubleValue>(ValueConverterFactory.Instance.CreateFromName("double"));
    }

    [Fact]
    public void BadTextLeavesTheFieldUnchanged()
    {
        DataField field = new DataField("level", new IntValue(3));
        Assert.Throws<FormatException>(() => field.SetDisplayText("three"));
        Assert.Equal(3, field.GetIntValue());

        DataField flag = new DataField("flag", new BooleanValue());
        Assert.Throws<FormatException>(() => flag.SetDisplayText("yes"));
        Assert.False(flag.GetBoolValue());
    }

    [Fact]
    public void AFieldKeepsItsValueType()
    {
        DataField field = new DataField("level", new DoubleValue(1));
        ArgumentException wrongType = Assert.Throws<ArgumentException>(() => field.SetStringValue("x"));
        Assert.Contains("'level'", wrongType.Message);
        Assert.Throws<InvalidOperationException>(() => field.GetIntValue());

        DataField loose = new DataField("any", new DoubleValue(1), false);
        loose.SetStringValue("x");
        Assert.Equal("x", loose.GetStringValue());
    }

    [Fact]
    public void AFieldWithADefinitionKeepsCodeAndLabelTogether()
    {
        DataField field = DataField.CreateWithDefinition("align", DefaultSettings.GetDefault());

        field.SetLabel(ResourceStringTable.GetString(-386576603));
        Assert.Equal(1, field.GetIntValue());

        field.SetIntValue(9);
        Assert.Equal(0, field.GetIntValue());
        Assert.Equal(ResourceStringTable.GetString(-386576582), field.GetDisplayText());
    }

    [Fact]
    public void MergeTakesOverValueAndLabel()
    {
        DataField target = new DataField("t", new DoubleValue(1), "old");
        DataField source = new DataField("s", new DoubleValue(2), "new");
        FieldChangedEventArgs2 raised = null;
        target.AddValueChangedHandler((sender, e) => raised = (FieldChangedEventArgs2)e);

        target.MergeFrom(source);

        Assert.Equal(2, target.GetDoubleValue());
        Assert.Equal("new", target.GetLabel());
        Assert.Equal(1, ((DoubleValue)raised.GetOldValue()).GetValue());
        Assert.Throws<ArgumentException>(() => target.MergeFrom(new DataField("x", new IntValue(1))));
    }

    [Fact]
    public void ErrorsTakeTheirMessageFromTheCodeTable()
    {
        Assert.Equal("The page 800x600_start was not found.", new ConfigException(28, false, "800x600_start").Message);
        Assert.Equal(ResourceStringTable.GetString(-386596407), new ConfigException(99, false).Message);
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ResourceStringTable.GetString(1));
    }
}
