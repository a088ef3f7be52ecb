/*
 * Exposes a session-bound script web service through which the client logs in, sends client info
 * and events, polls, reloads and logs out. Every call except Heartbeat disables response caching
 * and looks up the RequestTracker stored in the session. It returns null when there is none;
 * otherwise it hands the work to the matching SessionManager method. HandleClientInfo,
 * HandleEvent, Poll and Reload first add the request's user agent to the client's key-value map.
 * Login and Logout register a SessionAbandoner on the tracker before delegating.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using log4net;
using GaldaVio.Dom.Dynamic;

namespace GaldaVio.App
{
    [ScriptService]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class VisServer : WebService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VisServer));

        public VisServer()
        {
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse Login(string username, string hashedPw)
        {
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // A session without a tracker gets null instead of a response object.
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (tracker == null)
            {
                return null;
            }
            // The abandoner is attached before SessionManager.Login runs, so it is already on the
            // tracker during the login call.
            tracker.SetCompletion(new SessionAbandoner(Session));
            return SessionManager.Login(tracker, username, hashedPw);
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse HandleClientInfo(string SubSessionId, IDictionary<string, string> keyValues)
        {
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // A map that already holds the user agent key makes Add throw; the same holds for the
            // other methods that add it.
            keyValues.Add(ResourceStringTable.GetString(-386576660), Context.Request.UserAgent);
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (tracker == null)
            {
                return null;
            }
            return SessionManager.HandleClientInfo(tracker, SubSessionId, keyValues);
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse HandleEvent(string SubSessionId, IDictionary<string, object> keyValues)
        {
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            keyValues.Add(ResourceStringTable.GetString(-386576660), Context.Request.UserAgent);
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (tracker == null)
            {
                return null;
            }
            return SessionManager.HandleEvent(tracker, SubSessionId, keyValues);
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse Poll(string SubSessionId, IDictionary<string, string> keyValues)
        {
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            keyValues.Add(ResourceStringTable.GetString(-386576660), Context.Request.UserAgent);
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (tracker == null)
            {
                return null;
            }
            return SessionManager.Poll(tracker, SubSessionId, keyValues);
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse Reload(string SubSessionId, IDictionary<string, object> keyValues)
        {
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            keyValues.Add(ResourceStringTable.GetString(-386576660), Context.Request.UserAgent);
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (tracker == null)
            {
                return null;
            }
            return SessionManager.Reload(tracker, SubSessionId, keyValues);
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse Logout(string SubSessionId, IDictionary<string, object> keyValues)
        {
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (tracker == null)
            {
                return null;
            }
            // As in Login, the abandoner is set on the tracker before SessionManager.Logout
            // receives it.
            tracker.SetCompletion(new SessionAbandoner(Session));
            return SessionManager.Logout(tracker, SubSessionId, keyValues);
        }

        [WebMethod(EnableSession = true)]
        public ServerResponse Heartbeat()
        {
            return new ServerResponse();
        }
    }
}
