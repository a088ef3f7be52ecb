using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GaldaVio.App;
using GaldaVio.SimpleUserManagement;
using GaldaVio.SimpleUserManagement.Pages;
using Xunit;

// The administration confirm page (SubmitChanges) as a browser posts it, the remote maintenance start and the
// session limit. They use the server's database and context as WebServiceTests sets them up (its Start), so they
// run in its collection. Outside a host Mono's pages and redirects need the application's virtual path: it is set
// while a test runs.
[Collection("WebService")]
public class AdminTests : IDisposable
{
    public AdminTests()
    {
        Web("Start");
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
    }

    public void Dispose()
    {
        AppDomain.CurrentDomain.SetData(".appVPath", null);
    }

    private static object Web(string method)
    {
        return typeof(WebServiceTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    // the page of one request: its query, its session and the controls of its markup
    private sealed class ConfirmPage : SubmitChanges
    {
        internal ConfirmPage(string query, IDictionary<string, object> session = null)
        {
            Head = new HtmlHead();
            submitLabel = new Label();
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/SimpleUserManagement/Pages/SubmitChanges.aspx", query), new HttpResponse(TextWriter.Null));
            SessionStateItemCollection items = new SessionStateItemCollection();
            foreach (KeyValuePair<string, object> entry in session ?? new Dictionary<string, object>())
            {
                items[entry.Key] = entry.Value;
            }
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("admin", items,
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            typeof(Page).GetMethod("SetContext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, new object[] { context });
            Web("KeepAppConfig");
        }

        internal string Open()
        {
            Page_Load(this, EventArgs.Empty);
            return submitLabel.Text;
        }

        internal string Submit()
        {
            SubmitButton_Click(this, EventArgs.Empty);
            return Response.RedirectLocation;
        }

        internal string Title()
        {
            return Head.Title;
        }

        internal object SessionValue(string key)
        {
            return Session[key];
        }
    }

    [Fact]
    public void AnUnknownPageModeSaysThatNoModeWasGiven()
    {
        ConfirmPage page = new ConfirmPage("mode=delete");
        Assert.Equal("No valid page mode was given.", page.Open());
        Assert.Equal("Confirm the changes", page.Title());
    }

    [Fact]
    public void EditSettingsSavesTheEditedSheetAndItsAccess()
    {
        AlarmStore sheets = new AlarmStore(ConnectionFactory.GetConnection());
        string name = "admin-" + Guid.NewGuid();
        sheets.AddSheet(new AlarmSheetConfig { SheetName = name, StartSheet = string.Empty });
        AlarmSheetConfig sheet = sheets.GetSheet(name);
        GuidPairKey point = new GuidPairKey(Guid.NewGuid(), Guid.NewGuid());
        try
        {
            ConfirmPage page = new ConfirmPage("mode=2&projectId=" + sheet.GetId() + "&projectName=" + name + "&description=800x600_start&categoryId=800"
                + "&projectTypeId=600&libraryId=30&kioskModeId=2&SwitchToSuitableSheet=true",
                new Dictionary<string, object> { { "EditedProjectAccesses", new Dictionary<GuidPairKey, bool> { { point, true } } } });

            Assert.EndsWith("ManageSettings.aspx", page.Submit());

            AlarmSheetConfig saved = AlarmAccessManager.GetInstance().GetAlarmById(sheet.GetId());
            Assert.Equal("800x600_start", saved.StartSheet);
            Assert.Equal(800, saved.Width);
            Assert.Equal(30, saved.InactivityTimeoutInSeconds);
            Assert.True(saved.SwitchToSuitableSheet);
            Assert.Equal(point.GetSecondId(), Assert.Single(saved.GetAlarmStates()).Key.GetSecondId());
            Assert.Null(page.SessionValue("EditedProjectAccesses"));
        }
        finally
        {
            AlarmAccessManager.GetInstance().DeleteAlarm(sheet);
        }
    }

    [Fact]
    public void VerifySettingsStoresThePendingDomainAndKeepsTheAdminPassword()
    {
        AlarmAccessManager.GetInstance().SetPendingDomId("0d000000-0000-4000-8000-000000000001");
        ConfirmPage page = new ConfirmPage("mode=4");

        Assert.EndsWith("ManageSettings.aspx", page.Submit());

        ConnectionSettings2 admin = AlarmAccessManager.GetInstance().FindDefaultUser();
        Assert.Equal("0d000000-0000-4000-8000-000000000001", admin.GetDisplayName());
        Assert.Equal("admin", admin.GetPassword());
        AlarmAccessManager.GetInstance().ClearPendingDomId();
    }

    [Fact]
    public void DeleteConfigFreesTheSessionSeat()
    {
        SqliteDataAccess seats = new SqliteDataAccess(ConnectionFactory.GetConnection());
        string name = "seat-" + Guid.NewGuid();
        seats.InsertEntry(7001, name);

        Assert.EndsWith("ManageSettings.aspx", new ConfirmPage("mode=5&configuration=" + name).Submit());

        Assert.DoesNotContain(name, seats.ListNames());
    }

    [Fact]
    public void VerifyFileStorageRestoresTheDatabaseOfTheChosenStorage()
    {
        string storage = Path.Combine(Path.GetTempPath(), "galdavio-storage-" + Guid.NewGuid());
        Directory.CreateDirectory(storage);
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "vis.db"), Path.Combine(storage, "vis.db"));
        UserStore users = new UserStore(ConnectionFactory.GetConnection());
        ConnectionSettings2 added = new ConnectionSettings2();
        added.SetName("added-" + Guid.NewGuid());
        added.SetPassword("secret");
        users.AddUser(added);
        Assert.NotNull(users.GetUser(added.GetName()));
        ConfirmPage page = new ConfirmPage("mode=6", new Dictionary<string, object> { { "FileStoragePath", storage } });

        Assert.EndsWith("ManageUsers.aspx", page.Submit());

        Assert.Null(users.GetUser(added.GetName()));
        Assert.Null(page.SessionValue("FileStoragePath"));
        Directory.Delete(storage, true);
    }

    [Fact]
    public void RemoteMaintenanceStartsAndActivatesOnlyForAnAccessWithATarget()
    {
        RemoteAccessDAO access = new RemoteAccessDAO(ConnectionFactory.GetConnection());
        try
        {
            Global.remoteMaintenance = null;
            Execute("INSERT INTO REMOTEACCESS (ID, NAME, DEVICEKEY, UUID, ACTIVE) VALUES (1, 'service', 'DK-1', 'U-1', 1)");
            Assert.False(Global.TryConnectRemoteMaintenance());
            Assert.Null(Global.remoteMaintenance);

            Assert.True(access.SaveUser(new RemoteAccessUser { Name = "service", DeviceKey = "DK-2", UUID = "U-2", IsActive = true, TargetUrl = "relay.invalid", Port = "4443" }));
            Assert.True(Global.TryConnectRemoteMaintenance());
            typeof(Global).GetMethod("ActivateRemoteMaintenance", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Global(), null);

            Assert.Equal("DK-2", typeof(GaldaVio.RemoteMaintenance.VisRemoteMaintenance).GetField("deviceKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Global.remoteMaintenance));
            Assert.Equal("DK-2", Execute("SELECT DEVICEKEY FROM REMOTEACCESS WHERE ID = 1"));
        }
        finally
        {
            access.ClearUserData();
            Global.remoteMaintenance = null;
        }
    }

    private static object Execute(string sql)
    {
        using (SQLiteConnection connection = ConnectionFactory.GetConnection().CreateConnection())
        {
            connection.Open();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }
    }

    [Fact]
    public void TheSessionLimitEvictsSeatsOfSessionsThatAreGone()
    {
        SqliteDataAccess seats = new SqliteDataAccess(ConnectionFactory.GetConnection());
        string prefix = "gone-" + Guid.NewGuid() + "-";
        for (int i = 0; seats.CountRecords() < 52; i++)
        {
            seats.InsertEntry(9000 + i, prefix + i);
        }

        SessionManager.EnforceLimit(new RequestTracker(string.Empty, prefix + "current", null));

        Assert.Equal(49, seats.CountRecords());
        foreach (string name in seats.ListNames())
        {
            if (name.StartsWith(prefix))
            {
                seats.DeleteByName(name);
            }
        }
    }
}
