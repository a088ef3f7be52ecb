/*
 * Runs the web application's lifecycle. At start, it copies the values from
 * SessionManager.StartApplication into application state and stores how long that took. It also
 * connects and activates remote maintenance when a stored remote access user allows it. Each new
 * session receives the values from SessionManager.StartSession, using the session context kept in
 * application state, and its RequestTracker is released when the session ends. At application end,
 * the same context is shut down.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using log4net;
using GaldaVio.RemoteMaintenance;
using GaldaVio.SimpleUserManagement;

[assembly: log4net.Config.XmlConfigurator]

namespace GaldaVio.App
{
    public class Global : HttpApplication
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Global));

        internal static readonly SharedStore sharedStore = new SharedStore();
        /// <summary>
        /// Static and shared by the whole application; TryConnectRemoteMaintenance creates it at
        /// most once and reuses it afterwards.
        /// </summary>
        internal static VisRemoteMaintenance remoteMaintenance = null;

        public Global()
        {
        }

        // baut die Verbindung zur Fernwartung auf, falls ein Fernwartungszugang hinterlegt ist
        internal static bool TryConnectRemoteMaintenance()
        {
            bool connected = false;
            // An existing instance counts as connected. Otherwise, a connection needs a stored
            // user with both a target URL and a port. The server address is read from application
            // settings as a Uri, whose constructor throws when the setting is missing or
            // malformed.
            if (remoteMaintenance == null)
            {
                RemoteAccessDAO dao = new RemoteAccessDAO(ConnectionFactory.GetConnection());
                RemoteAccessUser user = dao.LoadUser();
                if (user != null)
                {
                    if (!string.IsNullOrEmpty(user.TargetUrl) && !string.IsNullOrEmpty(user.Port))
                    {
                        Uri serverUri = new Uri(ConfigurationManager.AppSettings[ResourceStringTable.GetString(-386573290)]);
                        remoteMaintenance = new VisRemoteMaintenance(user.TargetUrl, user.Port, serverUri.ToString());
                        connected = true;
                    }
                    else if (log.IsErrorEnabled)
                    {
                        log.Error(ResourceStringTable.GetString(-386573297));
                    }
                }
                else if (log.IsDebugEnabled)
                {
                    log.Debug(ResourceStringTable.GetString(-386572897));
                }
            }
            else
            {
                connected = true;
            }
            return connected;
        }

        private void ActivateRemoteMaintenance()
        {
            // The user is loaded again, and activation happens only if that user is active and a
            // maintenance instance exists.
            RemoteAccessDAO dao = new RemoteAccessDAO(ConnectionFactory.GetConnection());
            RemoteAccessUser user = dao.LoadUser();
            if (user != null && user.IsActive && remoteMaintenance != null)
            {
                remoteMaintenance.Activate(user.DeviceKey, user.UUID);
            }
        }

        public void Application_Start(object sender, EventArgs e)
        {
            long startTicks = DateTime.Now.Ticks;
            long endTicks;
            DateTime duration;
            foreach (KeyValuePair<string, object> entry in SessionManager.StartApplication(HttpRuntime.AppDomainAppPath))
            {
                Application.Add(entry.Key, entry.Value);
            }
            endTicks = DateTime.Now.Ticks;
            // The elapsed ticks are stored as a DateTime, so its time of day reads as the startup
            // duration. For example, 1.5 seconds becomes 00:00:01.5 on the first representable
            // day.
            duration = new DateTime(endTicks - startTicks);
            Application.Add(ResourceStringTable.GetString(-386572839), duration);
            if (TryConnectRemoteMaintenance())
            {
                ActivateRemoteMaintenance();
            }
        }

        public void Session_Start(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(ResourceStringTable.GetString(-386572853) + Session.SessionID + ResourceStringTable.GetString(-386572831) + Session.IsNewSession.ToString()
                    + ResourceStringTable.GetString(-386573034) + Session.IsReadOnly.ToString());
            }
            // Session values come from the context that Application_Start stored. If that entry is
            // missing or is not an ISessionContext, null is passed.
            foreach (KeyValuePair<string, object> entry in SessionManager.StartSession(Application[ResourceStringTable.GetString(-386573049)] as ISessionContext, Session.SessionID))
            {
                Session.Add(entry.Key, entry.Value);
            }
        }

        public void Application_BeginRequest(object sender, EventArgs e)
        {
        }

        public void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        public void Application_Error(object sender, EventArgs e)
        {
        }

        public void Session_End(object sender, EventArgs e)
        {
            // The tracker may be null; it is passed to ReleaseSession either way.
            RequestTracker tracker = Session[ResourceStringTable.GetString(-386572997)] as RequestTracker;
            if (log.IsDebugEnabled)
            {
                log.Debug(ResourceStringTable.GetString(-386573009) + Session.SessionID + ResourceStringTable.GetString(-386572831) + Session.IsNewSession.ToString()
                    + ResourceStringTable.GetString(-386573034) + Session.IsReadOnly.ToString());
                if (tracker == null)
                {
                    log.Debug(ResourceStringTable.GetString(-386572989));
                }
            }
            SessionManager.ReleaseSession(tracker, Session.SessionID);
        }

        public void Application_End(object sender, EventArgs e)
        {
            SessionManager.ShutdownContext(Application[ResourceStringTable.GetString(-386573049)] as ISessionContext);
        }
    }
}
