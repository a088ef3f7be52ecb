using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web.Configuration;
using ESFCFP1SCENEOBJLib;
using ESFCFP1TIMESWOBJLib;
using ESFCPROJECTOBJECTSLib;
using ESFCSTATIONLib;
using GaldaVio.Dom.Dynamic;
using GaldaVio.Model;
using GaldaVio.SystemGlue.ComGlue;
using Xunit;

// The scene (5c..01) and the time switch (75..01) of the station stand-in's Demo House, as the page "linked" shows
// them: the scene in its subscription view, the time switch in its dynamic panel; the archive properties of the
// viewer's data point and the global properties (sheets) of the sheet selection; the archived values of the dimmer
// (1e..02) in the series of "heating"; the page's inspector; and the station project's lock.
[Collection("WebService")]
public class SceneScheduleTests
{
    private static readonly Guid House = new Guid("0d000000-0000-4000-8000-000000000001");
    private static readonly Guid Dimmer = new Guid("1e000000-0000-4000-8000-000000000002");
    private static readonly Guid Scene = new Guid("5c000000-0000-4000-8000-000000000001");
    private static readonly Guid TimeSwitch = new Guid("75000000-0000-4000-8000-000000000001");

    private static JobsBrowser OpenLinkedPage()
    {
        ServerResponse page;
        JobsBrowser browser = new JobsBrowser("admin", "secret", 800, 600, out page);
        browser.Event("activate", "toLinked", "state", true);
        return browser;
    }

    // what the browser sends back of what it got (JSON: ids as text, lists as arrays)
    private static object AsSent(object value)
    {
        IDictionary<string, object> map = value as IDictionary<string, object>;
        return map != null ? map.ToDictionary(entry => entry.Key, entry => AsSent(entry.Value))
            : value is Guid ? value.ToString()
            : value is IEnumerable && !(value is string) ? new ArrayList(((IEnumerable)value).Cast<object>().Select(AsSent).ToArray()) : value;
    }

    private static IDictionary<string, object> SceneItem(JobsBrowser browser, Guid item)
    {
        IDictionary<string, object> scene = (IDictionary<string, object>)JobsBrowser.Data(browser.Event("activate", "scene", "state", true), "DomDelete")["data"];
        return ((IEnumerable<IDictionary<string, object>>)scene["SceneItems"]).Single(entry => (Guid)entry["Item"] == item);
    }

    private static void SaveSceneItem(JobsBrowser browser, Guid item, double value, bool enable)
    {
        browser.Event("labeledData", "scene", "type", "refresh", "payload", new Dictionary<string, object> { { "SceneItems", new ArrayList {
            new Dictionary<string, object> { { "Domain", House.ToString() }, { "Item", item.ToString() }, { "SceneValue", value }, { "Enable", enable } } } } });
    }

    [Fact]
    public void ASceneLoadsChangesAndLoadsBackChanged()
    {
        JobsBrowser browser = OpenLinkedPage();
        for (int wait = 0; wait < 250 && !SceneItem(browser, Dimmer).ContainsKey("latest"); wait++)
        {
            Thread.Sleep(20);
            browser.Poll();
        }
        Assert.Equal(30d, Convert.ToDouble(SceneItem(browser, Dimmer)["SceneValue"]));
        Assert.True(SceneItem(browser, Dimmer).ContainsKey("latest"));
        try
        {
            SaveSceneItem(browser, Dimmer, 55, false);

            IDictionary<string, object> dimmer = SceneItem(browser, Dimmer);
            Assert.Equal(55d, Convert.ToDouble(dimmer["SceneValue"]));
            Assert.Equal(false, dimmer["Enable"]);
        }
        finally
        {
            SaveSceneItem(browser, Dimmer, 30, true);
        }
    }

    // activate on the series control, then polls until the series comes (at most 5 s); its values
    private static List<double> Series(JobsBrowser browser)
    {
        List<ClientDomOperation> answers = browser.Event("activate", "heating", "state", true).DomOps.ToList();
        if (!answers.Any(op => op.Name == "DomShow"))
        {
            answers.AddRange(browser.PollFor((op, data) => op.Name == "DomShow"));
        }
        Assert.DoesNotContain(answers, op => op.Name == "ServerCloseMessage");
        return ((IEnumerable<IDictionary<string, object>>)answers.First(op => op.Name == "DomShow").Data[0]["items"]).Select(item => (double)item["intensity"]).ToList();
    }

    // the station answers the latest archived values (at most the server's limit), a write comes last
    [Fact]
    public void ASeriesControlShowsTheArchivedValuesOfItsDataPointAndALaterWrite()
    {
        JobsBrowser browser = OpenLinkedPage();
        List<double> before = Series(browser);
        JobsBrowser.Context().GetConfiguration().FindById(House).SendValue(browser.Sub.GetClients()[House], new TimedValueItem(DateTime.UtcNow, House, Dimmer, new DoubleValue(33.333)));

        List<double> after = Series(browser);

        Assert.Equal(33.33, after.Last());
        Assert.Equal(before.Skip(before.Count + 1 - after.Count), after.Take(after.Count - 1));
        Assert.DoesNotContain(browser.Poll().DomOps, op => op.Name == "ServerCloseMessage");
    }

    // ScheduleStore reads the building's place from the host's web configuration (ConfigurationMigrator). Outside a host
    // Mono opens one only once the application's virtual path is known, and keeps it: it gets the place of Web.config.
    private static void InHost(Action action)
    {
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        KeyValueConfigurationCollection settings = WebConfigurationManager.OpenWebConfiguration("~").AppSettings.Settings;
        settings.Add("longitude", "8.54");
        settings.Add("lattitude", "47.37");
        try
        {
            action();
        }
        finally
        {
            settings.Remove("longitude");
            settings.Remove("lattitude");
            AppDomain.CurrentDomain.SetData(".appVPath", null);
            JobsBrowser.KeepAppConfig();
        }
    }

    private static IDictionary<string, object> LoadTimeSwitch(JobsBrowser browser)
    {
        return (IDictionary<string, object>)JobsBrowser.Data(browser.Event("activate", "timeSwitch", "state", true), "DomUpdate")["data"];
    }

    private static IDictionary<string, object> FirstCommand(IDictionary<string, object> schedule)
    {
        return ((IEnumerable<IDictionary<string, object>>)((IEnumerable<IDictionary<string, object>>)schedule["datapointReferences"]).First()["weekCmds"]).First();
    }

    [Fact]
    public void ATimeSwitchLoadsChangesAndLoadsBackChanged()
    {
        JobsBrowser browser = OpenLinkedPage();
        InHost(() =>
        {
            IDictionary<string, object> schedule = LoadTimeSwitch(browser);
            IDictionary<string, object> original = (IDictionary<string, object>)AsSent(schedule);
            Assert.Equal(18, Convert.ToInt32(FirstCommand(schedule)["hour"]));
            FirstCommand(schedule)["hour"] = 19;
            FirstCommand(schedule)["minute"] = 30;
            try
            {
                browser.Event("command", "timeSwitch", "arguments", AsSent(schedule));

                IDictionary<string, object> command = FirstCommand(LoadTimeSwitch(browser));
                Assert.Equal(new[] { 19, 30 }, new[] { Convert.ToInt32(command["hour"]), Convert.ToInt32(command["minute"]) });
            }
            finally
            {
                browser.Event("command", "timeSwitch", "arguments", original);
            }
        });
    }

    [Fact]
    public void TheViewersArchivePropertiesAreSavedAndLoadSortedByChannelInEverySession()
    {
        JobsBrowser browser = OpenLinkedPage();
        browser.Event("action", "archive", "parameters", new Dictionary<string, object> { { "rows", new ArrayList {
            new Dictionary<string, object> { { "Channel", 2 }, { "name", "night" } }, new Dictionary<string, object> { { "Channel", 1 }, { "name", "day" } } } } });

        foreach (JobsBrowser session in new[] { browser, OpenLinkedPage() })
        {
            IDictionary<string, object> data = (IDictionary<string, object>)JobsBrowser.Data(session.Event("activate", "archive", "state", true), "DomInsert")["data"];
            Assert.Equal(new[] { "day", "night" }, ((IEnumerable<IDictionary<string, object>>)data["rows"]).Select(row => row["name"]));
        }
    }

    private static IDictionary<string, object> SheetItem(Guid item, string name)
    {
        return new Dictionary<string, object> { { "Id", name }, { "DomId", House.ToString() }, { "ItemId", item.ToString() }, { "Name", name }, { "FriendlyDescription", name } };
    }

    [Fact]
    public void TheSheetSelectionsItemsAreSavedAndLoadedInEverySession()
    {
        JobsBrowser browser = OpenLinkedPage();
        browser.Event("sheetItems", "sheets", "list", new ArrayList { SheetItem(Dimmer, "Dimmer"), SheetItem(new Guid("1e000000-0000-4000-8000-000000000001"), "Light") });

        foreach (JobsBrowser session in new[] { browser, OpenLinkedPage() })
        {
            IDictionary<string, object> rows = JobsBrowser.Data(session.Event("activate", "sheets", "state", true), "DomRow");
            Assert.Equal(new[] { "Dimmer", "Light" }, ((IEnumerable<AlexaSheetItemInformationModel>)rows["items"]).Select(item => item.Name));
        }
    }

    [Fact]
    public void AstroCommandsKeepTheirTimesTheDayHasSunriseAndSunsetOfTheLocationSavedWithThem()
    {
        InHost(() =>
        {
            ISeltetecALogProjectCtlr project = (ISeltetecALogProjectCtlr)EsfCStation.GetLocal().EsfGetDomCtlr(House);
            DateTime sunrise = DateTime.Now, sunset = DateTime.Now;
            Assert.True(new EsfUtils.SeltetecUtils.SunriseCalculation().CalcSunriseSunsetTimes(DateTime.Now, 47.37f, 8.54f, true, ref sunrise, ref sunset));

            IDictionary<string, object> schedule = ScheduleStore.LoadSchedule(project, TimeSwitch);
            IDictionary<string, object> day = (IDictionary<string, object>)schedule["timeconfiguration"];
            Assert.Equal(new[] { sunrise.Hour, sunrise.Minute, sunset.Hour, sunset.Minute }, new[] { "sunriseHour", "sunriseMinute", "sunsetHour", "sunsetMinute" }.Select(key => (int)day[key]));
            IDictionary<string, object> afterSunset = ((IEnumerable<IDictionary<string, object>>)((IEnumerable<IDictionary<string, object>>)schedule["datapointReferences"])
                .Single(point => (Guid)point["keyItem"] == Dimmer)["weekCmds"]).Single();
            Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { "type", "subType", "hour", "minute" }.Select(key => Convert.ToInt32(afterSunset[key])));

            ScheduleStore.SaveSchedule(project, TimeSwitch, (IDictionary<string, object>)AsSent(schedule));

            ESFB_FAPTSG stored = (ESFB_FAPTSG)((ISeltetecALogProjectObjStore)project).SeltetecObjStoreLoad((uint)OBJ_STORE_INFO._OBJ_STORE_INFO_DIALOGRAM, TimeSwitch, 0);
            ESFB_FAPTSG_WeekCmd[] commands = new ESFB_FAPTSG_WeekCmd[stored.SeltetecGetWeekCmdsCount()];
            stored.SeltetecGetWeekCmds((uint)commands.Length, commands);
            ESFB_FAPTSG_WeekCmd saved = commands.Single(command => command.gidItem == Dimmer);
            Assert.Equal(new[] { (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_TIMER_AFTERSUNSET, (ushort)0, (ushort)0 }, new[] { saved.wType, saved.wHours, saved.wMinutes });
            Assert.Equal(new[] { 8.54f, 47.37f }, new[] { "longitude", "latitude" }.Select(field => (float)typeof(ESFB_FAPTSG)
                .GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(stored)));
        });
    }

    [Fact]
    public void ASceneChannelWhoseRangeIsNotADoubleLoads()
    {
        ISeltetecALogProjectObjStore project = (ISeltetecALogProjectObjStore)EsfCStation.GetLocal().EsfGetDomCtlr(House);
        IESFB_FP1SCENE scene = (IESFB_FP1SCENE)project.SeltetecObjStoreLoad(3, Scene, 0);
        ESFB_FP1SCENE_CHRef[] channels = new ESFB_FP1SCENE_CHRef[scene.SeltetecGetCHRefCount()];
        scene.SeltetecGetCHRefTable((uint)channels.Length, channels);
        ESFB_FP1SCENE_CHRef[] original = (ESFB_FP1SCENE_CHRef[])channels.Clone();
        int dimmer = Array.FindIndex(channels, channel => channel.gidItem == Dimmer);
        channels[dimmer].varMinValue = 10;
        channels[dimmer].varMaxValue = 90f;
        scene.SeltetecSetCHRefTable((uint)channels.Length, channels);
        project.SeltetecObjStoreSave(3, Scene, 0, (IPersistStreamInit)scene);
        try
        {
            IDictionary<string, object> item = ((IEnumerable<IDictionary<string, object>>)StoreSceneObject.GetSceneData((ISeltetecALogProjectCtlr)project, Scene)["SceneItems"])
                .Single(entry => (Guid)entry["Item"] == Dimmer);
            Assert.Equal(new object[] { 10d, 90d }, new[] { item["MinValue"], item["MaxValue"] });
        }
        finally
        {
            scene.SeltetecSetCHRefTable((uint)original.Length, original);
            project.SeltetecObjStoreSave(3, Scene, 0, (IPersistStreamInit)scene);
        }
    }

    [Fact]
    public void TheInspectorFollowsTheControlTheUserLockedAndSetsItsValue()
    {
        JobsBrowser browser = OpenLinkedPage();
        JobsBrowser watcher = OpenLinkedPage();
        browser.Event("activate", "brightness", "state", true, "secondary", true);
        IJobStore store = JobsBrowser.Context().GetConfiguration().FindById(House);
        int client = store.ConnectClient();
        try
        {
            store.SendValue(client, new TimedValueItem(DateTime.UtcNow, House, Dimmer, new DoubleValue(20)));
            browser.AwaitValue("inspector", "labelText", value => value == "brightness");

            browser.Event("PairedChannelHost", "inspector", "primary", 30);
            watcher.AwaitValue("rangeDimmer", "value", value => Math.Round(double.Parse(value, CultureInfo.InvariantCulture) * 255) == 30);
        }
        finally
        {
            store.SendValue(client, new TimedValueItem(DateTime.UtcNow, House, Dimmer, new DoubleValue(40)));
            store.DisconnectClient(client);
        }
    }

    [Fact]
    public void APageReadWhileAnotherHolderHasTheProjectLockIsRefused()
    {
        ILifecycleGate holder = JobsBrowser.Context().GetConfiguration().GetProjectLock("Demo House");
        ServerResponse page;
        Assert.True(holder.TryLock());
        try
        {
            new JobsBrowser("operator", "op123", 800, 600, out page);
            Assert.Equal(22, JobsBrowser.Data(page, "ServerCloseMessage")["code"]);
        }
        finally
        {
            holder.Unlock();
        }
        new JobsBrowser("operator", "op123", 800, 600, out page);
        Assert.Contains(page.DomOps, op => op.Name == "setDocument");
    }
}
