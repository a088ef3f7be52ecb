using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using GaldaVio.App;
using GaldaVio.Dom.Dynamic;
using Microsoft.Win32;
using Xunit;

// The web service as the browser calls it: the application context SessionManager.StartApplication makes at the
// start, an HTTP session per browser (its tracker from SessionManager.StartSession, as Session_Start
// stores it), and VisServer's web methods with the HttpContext of each call. They run alone: the other tests write
// the same station stand-in.
[CollectionDefinition("WebService", DisableParallelization = true)]
public class WebServiceCollection
{
}

[Collection("WebService")]
public class WebServiceTests
{
    private static readonly object StartLock = new object();
    private static ISessionContext context;
    private static int sessions;

    private const string Light = "1e000000-0000-4000-8000-000000000001";

    // Mono's System.Web makes the web configuration the process's configuration once it starts; outside a web
    // host that one fails, so the tests keep the test assembly's App.config (the appSettings the server reads).
    private static void KeepAppConfig()
    {
        object current = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        if (current != null && current.GetType().Name == "HttpConfigurationSystem")
        {
            object client = Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { client });
        }
    }

    private static ISessionContext Start()
    {
        lock (StartLock)
        {
            if (context == null)
            {
                string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
                Directory.CreateDirectory(data);
                File.Delete(Path.Combine(data, "vis.db"));
                File.Copy(Path.Combine(DomPage.WebRoot, "..", "..", "..", "..", "..", "install", "database", "vis.sql"), Path.Combine(data, "vis.sql"), true);
                if (Directory.Exists(Path.Combine(DomPage.WebRoot, "data", "resources")))
                {
                    Directory.Delete(Path.Combine(DomPage.WebRoot, "data", "resources"), true);
                }
                Directory.SetCurrentDirectory(DomPage.WebRoot);
                // the installation folder, as the program reads it: the registry value InstallDir, here in a machine
                // registry of the test run (Mono reads MONO_REGISTRY_PATH at the first registry access)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Welletra\FacilityPilot\VisServer"))
                {
                    key.SetValue("InstallDir", Path.GetFullPath(Path.Combine(DomPage.WebRoot, "..", "..", "..", "..", "..", "install")));
                }
                KeepAppConfig();
                context = (ISessionContext)SessionManager.StartApplication(DomPage.WebRoot + Path.DirectorySeparatorChar)["VisServerGlobalObject"];
                KeepAppConfig();
            }
            return context;
        }
    }

    // a browser: its HTTP session, and the HttpContext of each of its calls
    private sealed class Browser
    {
        private readonly HttpSessionStateContainer session;
        private readonly SessionStateItemCollection items = new SessionStateItemCollection();

        internal Browser()
        {
            session = new HttpSessionStateContainer("S" + Interlocked.Increment(ref sessions), items,
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            Call();
            foreach (KeyValuePair<string, object> entry in SessionManager.StartSession(Start(), session.SessionID))
            {
                items[entry.Key] = entry.Value;
            }
        }

        internal RequestTracker Tracker
        {
            get { return (RequestTracker)items["RequestTracker"]; }
        }

        internal ClientSession Sub
        {
            get { return Tracker.ClientSessions()[1u]; }
        }

        internal VisServer Call()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, session);
            KeepAppConfig();
            return new VisServer();
        }

        internal ServerResponse Login(string user, string password)
        {
            return Call().Login(user, Md5(password));
        }

        internal ServerResponse Open(int width, int height)
        {
            Assert.True(Closing(Login("operator", "op123"))["closeConnection"] is true);
            return Call().HandleClientInfo("1", new Dictionary<string, string> { { "width", width.ToString() }, { "height", height.ToString() } });
        }

        internal bool Abandoned
        {
            get { return session.IsAbandoned; }
        }
    }

    private static string Md5(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }

    private static IDictionary<string, object> Closing(ServerResponse response)
    {
        ClientDomOperation op = Assert.Single(response.DomOps);
        Assert.Equal("ServerCloseMessage", op.Name);
        return op.Data[0];
    }

    private static IDictionary<string, object> Element(ServerResponse response, string id)
    {
        return response.DomOps.Where(op => op.Name == "addElements").SelectMany(op => op.Data).Single(e => e.ContainsKey("id") && (string)e["id"] == id);
    }

    [Fact]
    public void LoginWithAStationUserAnswersTheSubSession()
    {
        Browser browser = new Browser();
        IDictionary<string, object> answer = Closing(browser.Login("admin", "secret"));
        Assert.Equal(true, answer["closeConnection"]);
        Assert.Equal(1u, answer["errorCode"]);
        Assert.Same(ClientSession.ReadingState, browser.Sub.GetState());
        Assert.Null(Start().GetLastError());
        // the start mirrored the project's resources into the local data folder
        Assert.Equal(File.ReadAllText(Path.Combine(DomPage.WebRoot, "Project", "resources", "light.svg")), File.ReadAllText(Path.Combine(DomPage.WebRoot, "data", "resources", "light.svg")));
    }

    [Fact]
    public void WrongPasswordIsRefusedAndRepeatedFailuresAreThrottled()
    {
        Browser browser = new Browser();
        Assert.Equal("The user name or the password is wrong.", Closing(browser.Login("admin", "wrong"))["message"]);
        Closing(browser.Login("admin", "wrong"));
        Assert.Same(ClientSession.ClosedState, browser.Sub.GetState());

        Assert.StartsWith("Too many failed logins. Please wait", (string)Closing(browser.Login("admin", "wrong"))["message"]);
        Assert.Same(ClientSession.ErrorState, browser.Sub.GetState());
        Assert.Contains("wait", (string)Closing(browser.Login("admin", "secret"))["message"]);
        Assert.Same(ClientSession.ErrorState, browser.Sub.GetState());
    }

    [Fact]
    public void LoginIsRefusedWhenEverySeatIsTaken()
    {
        Browser first = new Browser();
        Closing(first.Login("admin", "secret"));
        RouteTable router = Start().GetRouter();
        Start().SetRouter(new RouteTable(new SqliteDataAccess(ConnectionFactory.GetConnection()).CountRecords()));
        try
        {
            Browser second = new Browser();
            Assert.Equal("The maximum number of sessions has been reached. Please try again later.", Closing(second.Login("admin", "secret"))["message"]);
            Assert.Same(ClientSession.ClosedState, second.Sub.GetState());
        }
        finally
        {
            Start().SetRouter(router);
        }
    }

    [Fact]
    public void ClientInfoAnswersThePageThatFitsTheScreen()
    {
        Browser browser = new Browser();
        ServerResponse page = browser.Open(1024, 768);
        Assert.Equal("switchLevel", Element(page, "light")["type"]);
        Assert.Contains(page.DomOps, op => op.Name == "setDocument");
        Assert.Equal("800x600_start", browser.Sub.GetPages().GetCurrentEntry().GetPageKey());
        Assert.Equal("1024", browser.Sub.GetClientInfo().Screen().GetWidth().ToString());
    }

    // the light's state as the switch shows it: the caption of its theme ("On"/"Off"), if the operations change it
    private static string LightCaption(IEnumerable<ClientDomOperation> operations)
    {
        return operations.Where(op => op.Name == "DomValue").SelectMany(op => op.Data)
            .Where(d => (string)d["id"] == "light" && (string)d["name"] == "caption").Select(d => (string)d["value"]).LastOrDefault();
    }

    private static string PollLight(Browser browser, string expected)
    {
        string caption = null;
        for (int wait = 0; wait < 250 && (caption == null || (expected != null && caption != expected)); wait++)
        {
            Thread.Sleep(20);
            caption = LightCaption(browser.Call().Poll("1", new Dictionary<string, string>()).DomOps) ?? caption;
        }
        return caption;
    }

    [Fact]
    public void EventOnASwitchWritesTheStationAndAValueChangedByAnotherSessionComesBackOnPoll()
    {
        Browser watcher = new Browser();
        watcher.Open(800, 600);
        Browser writer = new Browser();
        writer.Open(800, 600);
        SubscriptionBase light = (SubscriptionBase)writer.Sub.GetPages().GetCurrentEntry().FindElement("light");
        for (int wait = 0; wait < 250 && light.IsUnknown(); wait++)
        {
            Thread.Sleep(20);
            writer.Call().Poll("1", new Dictionary<string, string>());
        }
        string after = light.GetValueField().GetDoubleValue() == 1d ? "Off" : "On";

        ServerResponse answer = writer.Call().HandleEvent("1", new Dictionary<string, object> { { "event", "activate" }, { "id", "light" }, { "state", true } });

        Assert.Equal(after, LightCaption(answer.DomOps) ?? PollLight(writer, after));
        Assert.Equal(after, PollLight(watcher, after));
    }

    [Fact]
    public void ReloadAnswersTheCurrentPageAgain()
    {
        Browser browser = new Browser();
        browser.Open(800, 600);
        DomDocument before = browser.Sub.GetPages().GetCurrentEntry();
        int writes = 0;
        browser.Sub.GetPages().AddChanged((sender, e) => writes++);
        ServerResponse page = browser.Call().Reload("1", new Dictionary<string, object>());
        Assert.Equal("switchLevel", Element(page, "light")["type"]);
        // the page the reload dropped writes no more through the session
        before.DispatchClientMessage("activate", new Dictionary<string, object> { { "id", "light" }, { "state", true } });
        Assert.Equal(0, writes);

        ServerResponse reload = browser.Call().Reload("1", new Dictionary<string, object> { { "reload", true } });
        Assert.Equal("UpdateControls", Assert.Single(reload.DomOps).Name);
    }

    [Fact]
    public void LogoutEndsTheSession()
    {
        Browser browser = new Browser();
        browser.Open(800, 600);
        Guid house = new Guid("0d000000-0000-4000-8000-000000000001");
        Assert.True(browser.Sub.GetClients().ContainsKey(house));

        ServerResponse answer = browser.Call().Logout("1", new Dictionary<string, object>());

        Assert.Equal("You have been logged out.", answer.DomOps[0].Data[0]["message"]);
        Assert.True(browser.Abandoned);
        Assert.Same(ClientSession.ClosedState, browser.Sub.GetState());
        Assert.Empty(browser.Sub.GetClients());
        Assert.DoesNotContain(browser.Tracker.SessionId(), new SqliteDataAccess(ConnectionFactory.GetConnection()).ListNames());
    }

    [Fact]
    public void RequestsOfAnUnknownSessionOrBeforeTheLoginGetNoPage()
    {
        Browser browser = new Browser();
        Assert.Empty(browser.Call().HandleClientInfo("1", new Dictionary<string, string> { { "width", "800" } }).DomOps);

        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
        SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("unknown",
            new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        Assert.Null(new VisServer().Poll("1", new Dictionary<string, string>()));
    }
}
