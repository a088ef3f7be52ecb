using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using GaldaVio.App;
using GaldaVio.Dom.Dynamic;
using Xunit;

// A browser of the web service for the tests of alarms, scenes, time switches and the project lock. It uses the one
// application context of the process that WebServiceTests starts (that start also prepares the server's database),
// and its tests run in the same collection, alone: they write the station stand-in too.
internal sealed class JobsBrowser
{
    private static int sessions;

    private readonly SessionStateItemCollection items = new SessionStateItemCollection();

    private readonly HttpSessionStateContainer session;

    internal static ISessionContext Context()
    {
        return (ISessionContext)Invoke("Start");
    }

    internal static void KeepAppConfig()
    {
        Invoke("KeepAppConfig");
    }

    private static object Invoke(string method)
    {
        return typeof(WebServiceTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    // logs the user in and opens the page that fits the screen: its answer
    internal JobsBrowser(string user, string password, int width, int height, out ServerResponse page)
    {
        session = new HttpSessionStateContainer("J" + Interlocked.Increment(ref sessions), items, new HttpStaticObjectsCollection(), 20, true,
            HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        Call();
        foreach (KeyValuePair<string, object> entry in SessionManager.StartSession(Context(), session.SessionID))
        {
            items[entry.Key] = entry.Value;
        }
        using (MD5 md5 = MD5.Create())
        {
            Call().Login(user, string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2"))));
        }
        page = Call().HandleClientInfo("1", new Dictionary<string, string> { { "width", width.ToString() }, { "height", height.ToString() } });
    }

    internal ClientSession Sub
    {
        get { return ((RequestTracker)items["RequestTracker"]).ClientSessions()[1u]; }
    }

    internal VisServer Call()
    {
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
        SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, session);
        KeepAppConfig();
        return new VisServer();
    }

    // a client message to an element of the current page
    internal ServerResponse Event(string name, string id, params object[] parameters)
    {
        Dictionary<string, object> values = new Dictionary<string, object> { { "event", name }, { "id", id } };
        for (int i = 0; i < parameters.Length; i += 2)
        {
            values.Add((string)parameters[i], parameters[i + 1]);
        }
        return Call().HandleEvent("1", values);
    }

    internal ServerResponse Poll()
    {
        return Call().Poll("1", new Dictionary<string, string>());
    }

    // polls until an answer has a value the predicate matches (at most 5 s); the answers
    internal List<ClientDomOperation> PollFor(System.Func<ClientDomOperation, IDictionary<string, object>, bool> match)
    {
        List<ClientDomOperation> answers = new List<ClientDomOperation>();
        for (int wait = 0; wait < 250 && !answers.Any(op => op.Data.Any(data => match(op, data))); wait++)
        {
            Thread.Sleep(20);
            answers.AddRange(Poll().DomOps);
        }
        return answers;
    }

    // polls until a value of a part of the element matches (at most 5 s)
    internal void AwaitValue(string id, string name, System.Func<string, bool> value)
    {
        System.Func<ClientDomOperation, IDictionary<string, object>, bool> shows = (op, data) => op.Name == "DomValue" && (string)data["id"] == id && (string)data["name"] == name && value((string)data["value"]);
        Assert.Contains(PollFor(shows), op => op.Data.Any(data => shows(op, data)));
    }

    // the data of the first operation of that name
    internal static IDictionary<string, object> Data(ServerResponse response, string operation)
    {
        return response.DomOps.First(op => op.Name == operation).Data[0];
    }
}
