using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ESFCSTATIONLib;
using GaldaVio.Dom.Dynamic;
using Xunit;

// Alarms of the station stand-in (stubs/EsfStation/Station.xml: the leak sensor drives the alarm a1..01, which
// Project/links.xml links to the page "linked") as a polling session gets them, and the users' sheets that decide
// whether the page opens.
[Collection("WebService")]
public class AlarmTests
{
    private static readonly Guid House = new Guid("0d000000-0000-4000-8000-000000000001");
    private static readonly Guid LeakSensor = new Guid("1e000000-0000-4000-8000-000000000006");
    private static readonly Guid LeakAlarm = new Guid("a1000000-0000-4000-8000-000000000001");

    [Fact]
    public void AnAlarmOpensItsLinkedPageInAPollingSession()
    {
        ServerResponse start;
        JobsBrowser browser = new JobsBrowser("operator", "op123", 800, 600, out start);
        EsfCStation.GetLocal().SetAlarmState(House, LeakAlarm, false);

        EsfCStation.GetLocal().SetAlarmState(House, LeakAlarm, true);
        try
        {
            ClientDomOperation page = browser.PollFor((op, data) => op.Name == "setDocument").Single(op => op.Name == "setDocument");
            Assert.Equal("Technical room", ((IList<IDictionary<string, object>>)page.Data[0]["children"])[0]["caption"]);
            Assert.Equal("800x600_linked", browser.Sub.GetPages().GetCurrentEntry().GetPageKey());
        }
        finally
        {
            EsfCStation.GetLocal().SetAlarmState(House, LeakAlarm, false);
        }
    }

    [Fact]
    public void AnAlarmTheUsersSheetDeniesLeavesThePageAndTheAlarmSheetShowsTheSensor()
    {
        ServerResponse page;
        JobsBrowser browser = new JobsBrowser("admin", "secret", 800, 600, out page);
        int sheet = AlarmAccessManager.GetInstance().GetAlarmByName("admin").GetId();
        AlarmAccessManager.GetInstance().SetSiteAccess(sheet, new Dictionary<GuidPairKey, bool> { { new GuidPairKey(House, LeakAlarm), false } });
        IJobStore store = JobsBrowser.Context().GetConfiguration().FindById(House);
        int client = store.ConnectClient();
        EsfCStation.GetLocal().SetAlarmState(House, LeakAlarm, false);
        try
        {
            store.SendValue(client, new TimedValueItem(DateTime.UtcNow, House, LeakSensor, new DoubleValue(1)));

            Assert.Contains(browser.PollFor((op, value) => (string)value["id"] == "alarms" && (string)value["name"] == "altitude_0" && (string)value["value"] == "1"),
                op => op.Name == "DomValue");
            for (int poll = 0; poll < 10; poll++)
            {
                Thread.Sleep(20);
                Assert.DoesNotContain(browser.Poll().DomOps, op => op.Name == "setDocument");
            }
            Assert.Equal("800x600_start", browser.Sub.GetPages().GetCurrentEntry().GetPageKey());
        }
        finally
        {
            store.SendValue(client, new TimedValueItem(DateTime.UtcNow, House, LeakSensor, new DoubleValue(0)));
            store.DisconnectClient(client);
            AlarmAccessManager.GetInstance().SetSiteAccess(sheet, new Dictionary<GuidPairKey, bool>());
        }
    }

    [Fact]
    public void TheAlarmSheetSetsItsChannelByValueAndBySwitch()
    {
        ServerResponse page;
        int sheet = AlarmAccessManager.GetInstance().GetAlarmByName("admin").GetId();
        AlarmAccessManager.GetInstance().SetSiteAccess(sheet, new Dictionary<GuidPairKey, bool> { { new GuidPairKey(House, LeakAlarm), false } });
        JobsBrowser browser = new JobsBrowser("admin", "secret", 800, 600, out page);
        JobsBrowser watcher = new JobsBrowser("admin", "secret", 800, 600, out page);
        try
        {
            browser.Event("SeriesSet", "alarms", "primary", 1, "series", 0);
            watcher.AwaitValue("alarms", "altitude_0", value => value == "1");
            browser.Event("SeriesSet", "alarms", "total", "off", "series", 0);
            watcher.AwaitValue("alarms", "altitude_0", value => value == "0");
        }
        finally
        {
            browser.Event("SeriesSet", "alarms", "primary", 0, "series", 0);
            AlarmAccessManager.GetInstance().SetSiteAccess(sheet, new Dictionary<GuidPairKey, bool>());
        }
    }

    [Fact]
    public void EachStationUserHasASheetAndTheSheetOfAVanishedUserGoes()
    {
        ISessionContext context = JobsBrowser.Context();
        AlarmStore sheets = new AlarmStore(ConnectionFactory.GetConnection());
        sheets.AddSheet(new AlarmSheetConfig { SheetName = "gone" });
        int gone = sheets.GetSheet("gone").GetId();
        AlarmAccessManager.GetInstance().SetSiteAccess(gone, new Dictionary<GuidPairKey, bool> { { new GuidPairKey(House, LeakAlarm), true } });

        Assert.True(AlarmSiteSynchronizer.GetInstance().SynchronizeSites(context));

        Assert.Equal(new[] { "admin", "operator" }, sheets.GetAllSheets().Select(sheet => sheet.SheetName).OrderBy(name => name));
        Assert.Empty(AlarmAccessManager.GetInstance().GetSiteAccess(gone));
        Assert.True(context.GetRouter().Contains("operator"));
    }
}
