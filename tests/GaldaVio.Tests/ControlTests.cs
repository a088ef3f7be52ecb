using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Each control family on a DomDocument as the program builds it: a client message reaches the control and
/// its data-point writes leave the document; a station value updates it and comes back as DOM operations.
/// </summary>
public class ControlTests
{
    private static readonly Guid Domain = Point(0);

    private static Guid Point(int n)
    {
        return new Guid(n, 0, 0, new byte[8]);
    }

    private static string Write(int point, string value)
    {
        return Point(point) + "=" + value;
    }

    [Fact]
    public void SwitchSendsTheToggledValueAndShowsItsFeedback()
    {
        DomPage page = new DomPage();
        ElementNode light = page.Create("switch", "s1");
        DomPage.Bind(light, "setValue", Domain, Point(1));
        DomPage.Bind(light, "feedback", Domain, Point(2));
        page.State(light, "status", "on", "textItem", "titleText", "An");
        page.State(light, "status", "off", "textItem", "titleText", "Aus");
        ElementNode button = page.Create("threshold", "t1", "switchMode", "upDown");
        DomPage.Bind(button, "setValue", Domain, Point(3));
        page.Register(light);
        page.Register(button);
        page.Show();

        page.Feed(Domain, Point(2), 0);
        Assert.Equal(new[] { "s1/status/titleText=Aus" }, page.TakeValues());
        page.Send("activate", "s1", "state", true);
        Assert.Equal(new[] { Write(1, "1") }, page.TakeWrites());
        page.Feed(Domain, Point(2), 1);
        Assert.Equal(new[] { "s1/status/titleText=An" }, page.TakeValues());
        page.Send("activate", "s1", "state", true);
        Assert.Equal(new[] { Write(1, "0") }, page.TakeWrites());

        page.Send("activate", "t1", "state", true);
        page.Send("activate", "t1", "state", false);
        Assert.Equal(new[] { Write(3, "1"), Write(3, "0") }, page.TakeWrites());
    }

    [Fact]
    public void DimmerStepsFromTheMiddleAndHoldsTheStationBackWhileTheUserDims()
    {
        DomPage page = new DomPage();
        ElementNode dimmer = page.Create("dimmer", "d1");
        DomPage.Bind(dimmer, "dimValue", Domain, Point(1));
        DomPage.Bind(dimmer, "dimFeedback", Domain, Point(2));
        page.Register(dimmer);
        page.Show();

        page.Send("activate", "d1", "state", true);
        page.Send("increase", "d1", "state", true);
        Assert.Equal(new[] { Write(1, "2"), Write(1, "4") }, page.TakeWrites());
        Assert.Equal(7d, ((ViewBase)dimmer).GetAltitude());

        page.Feed(Domain, Point(2), -2);
        page.Document.FlushUpdates(true);
        Assert.Equal(7d, ((ViewBase)dimmer).GetAltitude());

        // the last press five seconds ago: the hold-off is over
        typeof(DimmerController).GetField("_lastChangeTicks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dimmer, 0L);
        page.Document.FlushUpdates(true);
        Assert.Equal(4d, ((ViewBase)dimmer).GetAltitude());
        page.Send("activate", "d1", "state", false);
        Assert.Equal(new[] { Write(1, "-4") }, page.TakeWrites());
    }

    [Fact]
    public void BrightnessStepsWithinItsRangeAndShowsTheLevel()
    {
        DomPage page = new DomPage();
        ElementNode brightness = page.Create("brightness", "b1");
        DomPage.Bind(brightness, "brightnessLevel", Domain, Point(1));
        DomPage.Bind(brightness, "feedback", Domain, Point(2));
        page.Layout(brightness, "status", "display", "textItem", "titleText", "dark", "bright");
        page.Register(brightness);
        page.Show();

        page.Feed(Domain, Point(2), 35);
        Assert.Equal(new[] { "b1/status/titleText=bright" }, page.TakeValues());
        page.Feed(Domain, Point(1), 55);
        page.Send("activate", "b1", "state", true);
        page.Send("increase", "b1", "state", false);
        Assert.Equal(new[] { Write(1, "39") }, page.TakeWrites());
    }

    [Fact]
    public void SliderWritesItsPositionWithinTheRangeAndFollowsTheStation()
    {
        DomPage page = new DomPage();
        ElementNode slider = page.Create("slider", "r1", "maximum", "50");
        DomPage.Bind(slider, "setValue", Domain, Point(1));
        page.Register(slider);
        page.Show();

        page.Send("NumericFieldGroup", "r1", "radius", 20.5);
        page.Send("NumericFieldGroup", "r1", "radius", 80);
        Assert.Equal(new[] { Write(1, "20.5"), Write(1, "50") }, page.TakeWrites());
        page.Feed(Domain, Point(1), 30);
        Assert.Equal(new[] { "r1//position=30" }, page.TakeValues());
    }

    [Fact]
    public void LightWritesItsColourChannelsAndShowsTheStationsColour()
    {
        DomPage page = new DomPage();
        ElementNode light = page.Create("light", "l1");
        DomPage.Bind(light, "hue", Domain, Point(1));
        DomPage.Bind(light, "red", Domain, Point(2));
        DomPage.Bind(light, "green", Domain, Point(3));
        DomPage.Bind(light, "blue", Domain, Point(4));
        DomPage.Bind(light, "argb", Domain, Point(5));
        page.Register(light);
        page.Show();

        page.Send("NumericFieldGroup", "l1", "quantity", 1, "width", 359, "height", 1, "depth", 1, "weight", 0, "length", 255, "margin", 128);
        Assert.Equal(new[] { Write(1, "255"), Write(2, "0"), Write(3, "255"), Write(4, "128"), Write(5, "2130771840") }, page.TakeWrites());
        page.Send("NumericFieldGroup", "l1", "quantity", 1, "width", 359, "height", 0.5, "depth", 1, "weight", 0, "length", 255, "margin", 128);
        Assert.Equal(new[] { Write(2, "0"), Write(3, "255"), Write(4, "128"), Write(5, "2130771840") }, page.TakeWrites());

        page.Feed(Domain, Point(2), 51);
        page.Feed(Domain, Point(5), 0x7F102030);
        Assert.Equal(new[] { "l1//redLevel=51", "l1//redLevel=16", "l1//greenLevel=32", "l1//blueLevel=48", "l1//packedArgb=2131763248" }, page.TakeValues());
    }

    [Fact]
    public void IntervalAndBitmaskSwitchesSelectAModeAndShowIt()
    {
        DomPage page = new DomPage();
        ElementNode interval = page.Create("intervalSwitch", "i1", "intervalSeconds", "0", "mode3", "false");
        DomPage.Bind(interval, "feedback", Domain, Point(1));
        DomPage.Bind(interval, "modeValue", Domain, Point(2));
        ElementNode bitmask = page.Create("bitmaskToggle", "m1", "count", StatusLabels.GetInstance().GetNameStrict(2));
        DomPage.Bind(bitmask, "feedback", Domain, Point(3));
        DomPage.Bind(bitmask, "modeValue", Domain, Point(4));
        for (int mode = 1; mode <= 4; mode++)
        {
            page.State(interval, "status", StatusLabels.GetInstance().GetNameStrict(mode), "textItem", "titleText", "mode " + mode);
        }
        page.State(bitmask, "status", "inactive", "textItem", "titleText", "other");
        page.State(bitmask, "status", "active", "textItem", "titleText", "selected");
        page.Register(interval);
        page.Register(bitmask);
        page.Show();

        page.Feed(Domain, Point(1), 6);
        page.Send("activate", "i1", "state", true);
        page.Feed(Domain, Point(1), 1);
        Assert.Equal(new[] { "i1/status/titleText=mode 2", "i1/status/titleText=mode 4" }, page.TakeValues());
        page.Document.FlushUpdates(true);
        Assert.Equal(new[] { Write(2, "4") }, page.TakeWrites());
        Assert.Equal(new[] { "i1/status/titleText=mode 1" }, page.TakeValues());

        page.Send("activate", "m1", "state", true);
        Assert.Equal(new[] { Write(4, "2") }, page.TakeWrites());
        page.Feed(Domain, Point(3), 3);
        page.Feed(Domain, Point(3), 5);
        Assert.Equal(new[] { "m1/status/titleText=selected", "m1/status/titleText=other" }, page.TakeValues());
    }

    [Fact]
    public void GaugeShowsTheLevelInTheRecordOfItsRange()
    {
        DomPage page = new DomPage();
        ElementNode gauge = page.Create("gauge", "g1");
        DomPage.Bind(gauge, "feedback", Domain, Point(1));
        page.Layout(gauge, "theme", "display", "themeItem", "caption", "low", "middle", "high");
        page.Register(gauge);
        page.Show();

        page.Feed(Domain, Point(1), 80);
        page.Feed(Domain, Point(1), 10);
        Assert.Equal(new[] { "g1/theme/caption=high", "g1/theme/caption=low" }, page.TakeValues());
    }

    [Fact]
    public void ClockShowsWhenItsPointChangedAndDateValueShowsTheDate()
    {
        DomPage page = new DomPage();
        ElementNode clock = page.Create("clock", "c1");
        DomPage.Bind(clock, "feedback", Domain, Point(1));
        ElementNode date = page.Create("dateValue", "v1");
        DomPage.Bind(date, "feedback", Domain, Point(2));
        page.Register(clock);
        page.Register(date);
        page.Show();

        DateTime changed = new DateTime(2026, 3, 1, 12, 30, 0, DateTimeKind.Utc);
        page.Document.OnNotified(this, new EntryEventArgs(new TimedValueItem(changed, Domain, Point(1), new DoubleValue(1))));
        DateTime day = new DateTime(2026, 5, 17, 8, 0, 0);
        page.Feed(Domain, Point(2), day.ToOADate());
        Assert.Equal(new[] { "c1/value/currentValue=" + new BlobValue(changed.ToLocalTime()).GetDisplayText(), "v1/value/currentValue=" + new BlobValue(day).GetDisplayText() }, page.TakeValues());
    }

    [Fact]
    public void AlarmSheetWritesASlotValueAndShowsTheSlotsFeedback()
    {
        DomPage page = new DomPage();
        ElementNode sheet = page.Create("alarmSheet", "a1");
        DomPage.Bind(sheet, "channelValue1", Domain, Point(1));
        DomPage.Bind(sheet, "channelFeedback1", Domain, Point(2));
        DomPage.Bind(sheet, "switchAll", Domain, Point(3));
        page.Register(sheet);
        page.Show();

        page.Send("SeriesSet", "a1", "series", 1, "primary", 21.5);
        page.Send("SeriesSet", "a1", "total", "on", "series", 1);
        Assert.Equal(new[] { Write(1, "21.5"), Write(3, "1") }, page.TakeWrites());
        page.Feed(Domain, Point(2), 22);
        Assert.Contains("a1//altitude_1=22", page.TakeValues());
    }

    [Fact]
    public void ParameterPanelSendsItsMinimumAndMaximum()
    {
        DomPage page = new DomPage();
        ElementNode panel = page.Create("parameterPanel", "p1", "decrease", "10", "increase", "90");
        DomPage.Bind(panel, "turnLeft", Domain, Point(1));
        DomPage.Bind(panel, "turnRight", Domain, Point(2));
        DomPage.Bind(panel, "turnTarget", Domain, Point(3));
        page.Register(panel);
        page.Show();

        page.Send("activate", "p1", "state", true);
        page.Send("increase", "p1", "state", true);
        Assert.Equal(new[] { Write(1, "10"), Write(3, "10"), Write(2, "90"), Write(3, "90") }, page.TakeWrites());
    }

    [Fact]
    public void DeviceSettingsSwitchThePowerAndShowTheValue()
    {
        DomPage page = new DomPage();
        ElementNode device = page.Create("deviceSettings", "e1");
        DomPage.Bind(device, "power", Domain, Point(1));
        DomPage.Bind(device, "setValue", Domain, Point(2));
        DomPage.Bind(device, "feedback", Domain, Point(3));
        page.Register(device);
        page.Show();

        page.Send("PairedChannelHost", "e1", "secondary", "on");
        page.Send("PairedChannelHost", "e1", "secondary", "off");
        page.Send("PairedChannelHost", "e1", "primary", 55);
        Assert.Equal(new[] { Write(1, "1"), Write(1, "0"), Write(2, "55") }, page.TakeWrites());
        page.Feed(Domain, Point(3), 21);
        Assert.Contains("e1/value/text=21", page.TakeValues());
    }

    [Fact]
    public void TextInputWritesTheEnteredTextAndPanelsIgnoreMessagesOfOtherTypes()
    {
        DomPage page = new DomPage();
        ElementNode input = page.Create("textInput", "x1");
        DomPage.Bind(input, "setValue", Domain, Point(1));
        ElementNode panel = page.Create("controlPanel", "p1");
        page.Register(input);
        page.Register(panel);
        page.Show();
        page.Proxy.SetIsLocked(true);

        page.Send("ActionArgs", "x1", "action", "resetCount");
        page.Send("LabelHost", "p1", "text", "21");
        Assert.True(page.Proxy.GetIsLocked());
        page.Send("LabelHost", "x1", "text", "Kitchen");
        page.Send("ActionArgs", "p1", "action", "resetCount");
        Assert.Equal(new[] { Write(1, "Kitchen") }, page.TakeWrites());
        Assert.False(page.Proxy.GetIsLocked());
        page.Feed(Domain, Point(1), new StringValue("Kitchen"));
        Assert.Equal(new[] { "x1/value/text=Kitchen" }, page.TakeValues());
    }

    [Fact]
    public void ALockedControlIgnoresPresses()
    {
        DomPage page = new DomPage();
        ElementNode light = page.Create("switch", "s1", "switchMode", "on");
        DomPage.Bind(light, "setValue", Domain, Point(1));
        page.Register(light);
        page.Show();

        page.Send("activate", "s1", "state", true, "secondary", true);
        Assert.Empty(page.TakeWrites());
        page.Send("activate", "s1", "state", true, "secondary", false);
        Assert.Equal(new[] { Write(1, "1") }, page.TakeWrites());
    }

    [Fact]
    public void ALevelOutsideTheRangeIsClamped()
    {
        DomPage page = new DomPage();
        ElementNode dimmer = page.Create("stepDimmer", "d1", "step", "30");
        DomPage.Bind(dimmer, "setValue", Domain, Point(1));
        page.Register(dimmer);
        page.Show();

        page.Send("NumericFieldGroup", "d1", "offset", 150);
        page.Send("activate", "d1", "state", true);
        page.Feed(Domain, Point(1), 10);
        page.Send("activate", "d1", "state", false);
        Assert.Equal(new[] { Write(1, "100"), Write(1, "100"), Write(1, "0") }, page.TakeWrites());
    }

    [Fact]
    public void TheUnknownStateIsShownUntilTheFirstValue()
    {
        DomPage page = new DomPage();
        ElementNode light = page.Create("switch", "s1");
        DomPage.Bind(light, "setValue", Domain, Point(1));
        page.State(light, "status", "on", "textItem", "titleText", "An");
        page.State(light, "status", "unknown", "textItem", "titleText", "?");
        DomPage.DefaultState(light, "status", "unknown");
        page.Register(light);
        page.Show();

        IDictionary<string, object> element = page.Document.BuildClientOperations()[0].Data.Single(e => e.ContainsKey("id"));
        IDictionary<string, object> status = ((IList<IDictionary<string, object>>)element["children"])[0];
        Assert.Equal("?", status["titleText"]);
        page.Feed(Domain, Point(1), 1);
        Assert.Equal(new[] { "s1/status/titleText=An" }, page.TakeValues());
    }
}
