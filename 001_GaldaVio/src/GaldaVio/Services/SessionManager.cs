/*
 * Handles application startup and shutdown and keeps the list of live client sessions.
 * StartApplication builds the shared context through CreateContext, then sets up the language
 * catalogs, copies installed files into the application folder, and runs the file sync and
 * settings migration. It starts the configuration store unless creating the context recorded an
 * error. StartSession and CreateSessionEntry wrap a context in a RequestTracker and add it to the
 * static Sessions list, guarded by SyncRoot. EnforceLimit trims the stored session records, and
 * the request handlers forward each call to the state object of the tracker's client session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using GaldaVio.Dom.Dynamic;
using log4net;
using Microsoft.Win32;

internal sealed class SessionManager
{
    /// <summary>
    /// The Logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(
      typeof(SessionManager));
    /// <summary>
    /// Lock object for Sessions; every read or change of that list in this class holds it.
    /// </summary>
    internal static object SyncRoot = new object();
    /// <summary>
    /// Holds at most one tracker per session id as long as additions go through AddSession, which
    /// replaces any existing entry with the same id.
    /// </summary>
    internal static List<RequestTracker> Sessions = new List<RequestTracker>();
    private static IContextFactory _contextFactory = new ContextFactory();
    private SessionManager()
    {
    }

    /// <summary>
    /// The context is stored in the result before any setup step runs, so the caller always
    /// receives it; failures are reported through the context's GetLastError rather than thrown.
    /// </summary>
    internal static Dictionary<string, object> StartApplication(string currentPath)
    {
        if (Log.IsInfoEnabled)
        {
            Log.Info(ResourceStringTable.GetString(-386576065));
        }

        ISessionContext context;
        Dictionary<string, object> result = new Dictionary<string, object>();

        context = CreateContext(currentPath);
        result[ResourceStringTable.GetString(-386573049)] = context;

        try
        {
            // Every exception from these steps is only logged here. A failure skips the remaining
            // steps but does not set LastError, so the configuration store below is still started.
            try
            {
                context.SetCatalogDirectory(Path.Combine(currentPath, ResourceStringTable.GetString(-386576041)));

                context.SetSupportedLanguages( GetSupportedLanguages( context.GetCatalogDirectory() ) );

                // OpenSubKey returns null when a key is absent, so a missing key surfaces as a
                // NullReferenceException that the inner catch logs.
                string installDir = Registry.LocalMachine.OpenSubKey(ResourceStringTable.GetString(-386576060)).OpenSubKey(ResourceStringTable.GetString(-386576013)).OpenSubKey(ResourceStringTable.GetString(-386576025)).OpenSubKey(ResourceStringTable.GetString(-386575726)).GetValue(ResourceStringTable.GetString(-386575714)).ToString();

                Log.Info(ResourceStringTable.GetString(-386575736) + installDir);

                InitDbConfig(installDir, currentPath);

                AlarmAccessManager.GetInstance().ClearSessions();

                InitJQueryMenuFilesConfig(installDir, currentPath);

                context.GetSyncJob().RunSync();

                new ConfigurationMigrator().MigrateSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            // Only errors recorded by CreateContext block the start; the outer catches handle
            // exceptions thrown by this check or by Start itself.
            if (context.GetLastError() == null)
            {
                context.GetConfiguration().Start();
            }
        }
        catch (ConfigException ce)
        {
            context.SetLastError(ce);
            if (!ce.IsLogged() && Log.IsErrorEnabled)
            {
                Log.Error(ce.Message, ce);
                ce.SetLogged(true);
            }
        }
        catch (Exception e)
        {
            context.SetLastError(e);
            if (Log.IsErrorEnabled)
            {
                Log.Error(e.Message, e);
            }
        }

        return result;
    }

    /// <summary>
    /// Each subdirectory of the catalog folder names one language. A folder named "en_US" is stored
    /// as "en-us", the lowercase dash form that ResolveLanguage compares against. A missing folder
    /// is logged and yields an empty set.
    /// </summary>
    private static HashSet<string> GetSupportedLanguages(string messageCatalogDir)
    {
        HashSet<string> supportedCatalogLanguages = new HashSet<string>();
        if(Directory.Exists(messageCatalogDir))
        {

            foreach (string langDir in Directory.GetDirectories(messageCatalogDir))
            {

                DirectoryInfo di = new DirectoryInfo(langDir);
                if (di.Exists)
                {
                    string dir = di.Name.Replace('_', '-').ToLowerInvariant();
                    if (Log.IsInfoEnabled)
                    {
                        Log.Info(ResourceStringTable.GetString(-386575709) + di.Name + ResourceStringTable.GetString(-386575657) + dir);
                    }
                    supportedCatalogLanguages.Add(dir);
                }
                
            }
        }
        else
        {
            Log.Error(messageCatalogDir + ResourceStringTable.GetString(-386575671));
        }

        return supportedCatalogLanguages;
    }

    private static void InitDbConfig(string installDir, string currentPath)
    {
        string visDbScript = Path.Combine(installDir, ResourceStringTable.GetString(-386575622));
        string visDbPath = Path.Combine(currentPath, ResourceStringTable.GetString(-386575634));
        Log.Info(ResourceStringTable.GetString(-386575848) + visDbScript + ResourceStringTable.GetString(-386575289) + visDbPath);

        Copy(visDbScript, visDbPath, true);
    }

    private static void InitJQueryMenuFilesConfig(string installDir, string currentPath )
    {
        string source = Path.Combine(installDir, ResourceStringTable.GetString(-386575859));
        string destination = Path.Combine(currentPath, ResourceStringTable.GetString(-386575837));
        Log.Info(ResourceStringTable.GetString(-386575785) + source + ResourceStringTable.GetString(-386575289) + destination);

        Copy(source, destination, true);
    }

    /// <summary>
    /// Copies a directory tree recursively, overwriting existing files when overwrite is true. A
    /// missing source is logged and skipped, and failing to create the destination skips that level
    /// and everything under it. A failed file copy is logged and the loop goes on, so failures of
    /// single files do not reach the caller.
    /// </summary>
    private static void Copy(string sourceDirName, string destDirName, bool overwrite)
    {
        bool copyError = false;
        Log.Info(ResourceStringTable.GetString(-386575463) + sourceDirName + ResourceStringTable.GetString(-386575477) + destDirName);
        if (!Directory.Exists(sourceDirName))
        {
            Log.Error(ResourceStringTable.GetString(-386575434) + sourceDirName + ResourceStringTable.GetString(-386575671));
            return;
        }

        // If the destination directory doesn't exist, create it.
        if (!Directory.Exists(destDirName))
        {
            try
            {
                Directory.CreateDirectory(destDirName);
            }
            catch (Exception e)
            {
                Log.Error(ResourceStringTable.GetString(-386575447) + destDirName, e);
                copyError = true;
            }
        }

        if (!copyError)
        {
            // Get the file contents of the directory to copy.
            string[] files = Directory.GetFiles(sourceDirName);

            foreach (string file in files)
            {
                // Create the path to the new copy of the file.
                string fileName = Path.GetFileName(file);
                string temppath = Path.Combine(destDirName, fileName);
                // Copy the file.
                try
                {
                    File.Copy(file, temppath, overwrite);
                }
                catch (Exception e)
                {
                    Log.Error(ResourceStringTable.GetString(-386575416) + file, e);
                }
            }

            // Copy the subdirectories.
            string[] dirs = Directory.GetDirectories(sourceDirName);
            foreach (string dir in dirs)
            {
                string dirName = Path.GetFileName(dir);
                string newDestDirName = Path.Combine(destDirName, dirName);
                // The recursive call creates each nested destination folder before copying into
                // it.
                Copy(dir, newDestDirName, overwrite);
            }
        }
    }

    /// <summary>
    /// Creates the context and fills it in dependency order. On an exception the remaining setters
    /// are skipped and the error is stored in LastError. The partly filled context is still
    /// returned.
    /// </summary>
    internal static ISessionContext CreateContext(string currentPath)
    {
        ISessionContext context = new GettextTranslator();
        try
        {
            AppConfiguration configuration = new AppConfiguration();
            configuration.Load(currentPath);
            if (configuration.GetStartupDelay() > 0u)
            {
                // The delay is configured in seconds: a value of 5 sleeps 5000 ms, blocking the
                // calling thread before anything else is set up.
                Thread.Sleep((int)configuration.GetStartupDelay() * 1000);
            }
            IConfigurationStore store = new ProcessManager();
            PairLookup lookup = new PairLookup();
            RouteTable routes = new RouteTable(configuration.GetMaxSessions());
            // The local folder lies under the application path and its configured data folder, and
            // the remote folder under the project directory; both end in the same fixed subfolder
            // name.
            string localDir = Path.Combine(Path.Combine(currentPath, configuration.GetLocalDataFolder()), ResourceStringTable.GetString(-386575795));
            string remoteDir = Path.Combine(configuration.GetProjectDirectory(), ResourceStringTable.GetString(-386575795));
            if (!Directory.Exists(localDir))
            {
                try
                {
                    Directory.CreateDirectory(localDir);
                }
                catch (Exception e)
                {
                    // Only a warning: the sync job is still created even when the local folder
                    // could not be made.
                    Log.Warn(ResourceStringTable.GetString(-386575447) + localDir, e);
                }
            }
            FileSyncJob syncJob = new FileSyncJob(remoteDir, localDir);
            context.SetAppConfiguration(configuration);
            context.SetPairLookup(lookup);
            context.SetConfiguration(store);
            context.SetRootPath(currentPath);
            // Must come after SetAppConfiguration and SetRootPath, because CreateRecordSets reads
            // both back from the context.
            context.SetRecordSets(CreateRecordSets(context));
            context.SetRouter(routes);
            context.SetSyncJob(syncJob);
        }
        catch (ConfigException ce)
        {
            context.SetLastError(ce);
            if (!ce.IsLogged() && Log.IsErrorEnabled)
            {
                Log.Error(ce.Message, ce);
                ce.SetLogged(true);
            }
        }
        catch (Exception e)
        {
            context.SetLastError(e);
            if (Log.IsErrorEnabled)
            {
                Log.Error(e.Message, e);
            }
        }
        return context;
    }

    /// <summary>
    /// Builds exactly one record set, for the configured account and keyed by its account name. The
    /// service address is the service URL, a fixed separator and the account name.
    /// </summary>
    private static IDictionary<string, IRecordProperties> CreateRecordSets(ISessionContext context)
    {
        Dictionary<string, IRecordProperties> records = new Dictionary<string, IRecordProperties>();
        string address = context.GetAppConfiguration().GetServiceUrl() + ResourceStringTable.GetString(-386575389) + context.GetAppConfiguration().GetAccountName();
        IStringResolver resolver = new ServiceStringResolver(address, ResourceStringTable.GetString(-386575381));
        string account = context.GetAppConfiguration().GetAccountName();
        IRecordProperties record = new ItemLoader(account, address, context.GetRootPath(), resolver);
        record.SetOwner(context.GetAppConfiguration().GetOwner(account));
        record.SetCreatedBy(context.GetAppConfiguration().GetCreatedBy(account));
        record.SetUpdatedBy(context.GetAppConfiguration().GetUpdatedBy(account));
        record.SetNotes(context.GetAppConfiguration().GetNotes(account));
        record.SetCategory(context.GetAppConfiguration().GetSummary(account));
        records.Add(record.GetAccountName(), record);
        return records;
    }

    /// <summary>
    /// Failures from Stop are logged and swallowed, so the closing log message is still written.
    /// </summary>
    internal static void ShutdownContext(ISessionContext context)
    {
        if (Log.IsInfoEnabled)
        {
            Log.Info(ResourceStringTable.GetString(-386575594));
        }

        try
        {
            context.GetConfiguration().Stop();
        }
        catch (ConfigException ce)
        {
            if (!ce.IsLogged() && Log.IsErrorEnabled)
            {
                Log.Error(ce.Message, ce);
                ce.SetLogged(true);
            }
        }
        catch (Exception e)
        {
            if (Log.IsErrorEnabled)
            {
                Log.Error(e.Message, e);
            }
        }

        if (Log.IsInfoEnabled)
        {
            Log.Info(ResourceStringTable.GetString(-386575566));
        }
    }

    /// <summary>
    /// If the context carries an error, the result is empty and no tracker is created or
    /// registered; otherwise the new tracker is stored under a fixed key.
    /// </summary>
    internal static Dictionary<string, object> StartSession(ISessionContext context, string sessionId)
    {
        if (Log.IsInfoEnabled)
        {
            Log.Info(ResourceStringTable.GetString(-386575572) + sessionId);
        }

        Dictionary<string, object> result = new Dictionary<string, object>();
        if (context.GetLastError() != null)
        {
            return result;
        }
        result[ResourceStringTable.GetString(-386572997)] = CreateSessionEntry(context, GetClientAddress(), sessionId);
        return result;
    }

    /**
     * Obtain the host' remote address if the HttpContext is accessible from current thread
     * @return the host' remote address otherwise an empty string.
     */
    internal static string GetClientAddress()
    {
        HttpContext current = HttpContext.Current;
        if (current == null)
        {
            return string.Empty;
        }

        // Takes the first entry of a comma-separated server variable, so "a, b" gives "a", without
        // trimming spaces. When that variable is empty, a different server variable is returned
        // instead.
        string ip = current.Request.ServerVariables[ResourceStringTable.GetString(-386575551)];
        if(!string.IsNullOrEmpty(ip))
        {
            string[] ipList = ip.Split(',');
            if (ipList.Length > 0)
            {
                return ipList[0];
            }
        }

        return current.Request.ServerVariables[ResourceStringTable.GetString(-386575492)];
    }

    /// <summary>
    /// The view is registered on the tracker before AddSession, so the tracker is fully set up by
    /// the time other threads can find it in Sessions.
    /// </summary>
    internal static RequestTracker CreateSessionEntry(ISessionContext context, string remoteAddr, string sessionId)
    {
        if (Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386575506));
        }

        RequestTracker tracker = new RequestTracker(remoteAddr, sessionId, context);
        tracker.Register(_contextFactory.CreateView(context));
        AddSession(tracker);
        return tracker;
    }

    private static void AddSession(RequestTracker session)
    {
        lock (SyncRoot)
        {
            // A new tracker with an existing session id replaces the old one instead of adding a
            // duplicate.
            RequestTracker existing = Sessions.Find(s => s != null && s.SessionId() == session.SessionId());
            if (existing != null)
            {
                Sessions.Remove(existing);
            }
            Sessions.Add(session);
            if (Log.IsDebugEnabled)
            {
                Log.Debug(ResourceStringTable.GetString(-386577272) + session.SessionId() + ResourceStringTable.GetString(-386577211) + Sessions.Count());
            }
        }
    }

    /// <summary>
    /// Pending work is cancelled before taking the lock. If the tracker is no longer in the list,
    /// Remove returns false and this is only logged.
    /// </summary>
    internal static void ReleaseSession(RequestTracker session, string sessionId)
    {
        if (Log.IsInfoEnabled)
        {
            Log.Info(ResourceStringTable.GetString(-386577157) + sessionId);
        }

        if (session != null)
        {
            session.CancelAll();
        }

        lock (SyncRoot)
        {
            bool removed = Sessions.Remove(session);
            if (Log.IsDebugEnabled)
            {
                if (session == null)
                {
                    Log.Debug(ResourceStringTable.GetString(-386577170) + removed.ToString() + ResourceStringTable.GetString(-386577374) + Sessions.Count());
                    return;
                }
                Log.Debug(ResourceStringTable.GetString(-386573009) + session.SessionId() + ResourceStringTable.GetString(-386577341) + removed.ToString() + ResourceStringTable.GetString(-386577292) + Sessions.Count());
            }
        }
    }

    internal static ServerResponse Login(RequestTracker session, string userName, string password)
    {
        if (Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386574921));
        }
        ClientSession clientSession = GetClientSession(session, 0u);
        // The user's language list is read from the current HTTP request on every call, so
        // HttpContext.Current must be non-null here.
        clientSession.GetConnection().SetUserLanguages(HttpContext.Current.Request.UserLanguages);
        return clientSession.GetState().Login(session, clientSession, userName, password);
    }

    /// <summary>
    /// A session is live only if its client session was updated within 50,000,000 ticks, which is 5
    /// seconds; an unknown key counts as expired. Example: a last update 3 s ago is 30,000,000
    /// ticks, so not expired.
    /// </summary>
    internal static bool IsSessionExpired(string key)
    {
        bool expired = true;
        lock (SyncRoot)
        {
            RequestTracker session = Sessions.Find(s => s != null && s.SessionId() == key);
            if (session != null)
            {
                if (DateTime.Now.Ticks - session.ClientSessions()[1u].GetLastUpdateTicks() <= 50000000L)
                {
                    expired = false;
                }
            }
        }
        return expired;
    }

    /// <summary>
    /// Removes stored session records until fewer than 50 remain and, when a maximum is configured,
    /// fewer than that maximum. Example: a maximum of 10 with 10 records gives 10 &gt; 9, so one
    /// record is removed. The count is queried again for each test, and the loop stops as soon as
    /// RemoveStaleSession reports that nothing was removed.
    /// </summary>
    internal static void EnforceLimit(RequestTracker session)
    {
        SqliteDataAccess dataAccess = new SqliteDataAccess(ConnectionFactory.GetConnection());
        int? limit = GetSessionLimit(session);
        while (dataAccess.CountRecords() > 49 || (limit.HasValue && dataAccess.CountRecords() > limit.Value - 1))
        {
            if (!RemoveStaleSession(session.SessionId(), dataAccess))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Null when there is no session, context or configuration, which leaves only the fixed cap of
    /// 50 in EnforceLimit.
    /// </summary>
    private static int? GetSessionLimit(RequestTracker session)
    {
        int? limit = null;
        if (session != null && session.Context() != null && session.Context().GetAppConfiguration() != null)
        {
            limit = session.Context().GetAppConfiguration().GetMaxSessions();
        }
        return limit;
    }

    /// <summary>
    /// Under SyncRoot, scans stored record names other than the current session's. A name with no
    /// live tracker is deleted at once, and that delete's result is returned. Otherwise the
    /// longest-idle tracker that has been idle more than 5 seconds is deleted and its completion
    /// signalled. Returns false when every other record belongs to a tracker updated within 5
    /// seconds.
    /// </summary>
    private static bool RemoveStaleSession(string currentKey, SqliteDataAccess dataAccess)
    {
        bool removed = false;
        RequestTracker oldest = null;
        lock (SyncRoot)
        {
            string[] names = dataAccess.ListNames();
            dataAccess.CountRecords();
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] != currentKey)
                {
                    string name = names[i];
                    RequestTracker session = Sessions.Find(s => s != null && s.SessionId() == name);
                    if (session != null)
                    {
                        oldest = SelectOlder(oldest, session);
                    }
                    else
                    {
                        if (Log.IsDebugEnabled)
                        {
                            Log.Debug(ResourceStringTable.GetString(-386577309) + name + ResourceStringTable.GetString(-386576990));
                        }
                        return dataAccess.DeleteByName(name);
                    }
                }
            }
            if (oldest != null)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug(ResourceStringTable.GetString(-386577309) + oldest.SessionId() + ResourceStringTable.GetString(-386576934));
                }
                removed = dataAccess.DeleteByName(oldest.SessionId());
                if (oldest.Completion() != null)
                {
                    oldest.Completion().Complete();
                }
            }
        }
        if (!removed && Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386576911));
        }
        return removed;
    }

    /// <summary>
    /// Considers the candidate only if it has been idle more than 5 seconds, then keeps whichever
    /// tracker has the earlier last update. Example: current updated 10 s ago and candidate updated
    /// 20 s ago gives the candidate.
    /// </summary>
    private static RequestTracker SelectOlder(RequestTracker current, RequestTracker candidate)
    {
        long now = DateTime.Now.Ticks;
        long lastUpdate = candidate.ClientSessions()[1u].GetLastUpdateTicks();
        if (now - lastUpdate > 50000000L)
        {
            if (current == null)
            {
                current = candidate;
            }
            else if (current.ClientSessions()[1u].GetLastUpdateTicks() > lastUpdate)
            {
                current = candidate;
            }
        }
        return current;
    }

    internal static ServerResponse HandleClientInfo(RequestTracker session, string subSessionId, IDictionary<string, string> queryParams)
    {
        if (Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386577104));
        }
        // Convert.ToUInt32 throws FormatException or OverflowException for a non-numeric or
        // out-of-range id, even though GetClientSession does not use the value.
        ClientSession clientSession = GetClientSession(session, Convert.ToUInt32(subSessionId));
        clientSession.GetConnection().SetUserLanguages(HttpContext.Current.Request.UserLanguages);
        return clientSession.GetState().HandleClientInfo(clientSession, queryParams);
    }

    internal static ServerResponse HandleEvent(RequestTracker session, string subSessionId, IDictionary<string, object> queryParams)
    {
        if (Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386577113));
        }
        ClientSession clientSession = GetClientSession(session, Convert.ToUInt32(subSessionId));
        clientSession.GetConnection().SetUserLanguages(HttpContext.Current.Request.UserLanguages);
        return clientSession.GetState().HandleEvent(clientSession, queryParams);
    }

    internal static ServerResponse Poll(RequestTracker session, string subSessionId, IDictionary<string, string> queryParams)
    {
        ClientSession clientSession = GetClientSession(session, Convert.ToUInt32(subSessionId));
        clientSession.GetConnection().SetUserLanguages(HttpContext.Current.Request.UserLanguages);
        return clientSession.GetState().Poll(clientSession, queryParams);
    }

    internal static ServerResponse Reload(RequestTracker session, string subSessionId, IDictionary<string, object> queryParams)
    {
        if (Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386577063));
        }
        ClientSession clientSession = GetClientSession(session, Convert.ToUInt32(subSessionId));
        clientSession.GetConnection().SetUserLanguages(HttpContext.Current.Request.UserLanguages);
        return clientSession.GetState().Reload(clientSession, queryParams);
    }

    internal static ServerResponse Logout(RequestTracker session, string subSessionId, IDictionary<string, object> queryParams)
    {
        if (Log.IsDebugEnabled)
        {
            Log.Debug(ResourceStringTable.GetString(-386574790));
        }
        ClientSession clientSession = GetClientSession(session, Convert.ToUInt32(subSessionId));
        // Gives the client session the tracker's completion before its state runs Logout; unlike
        // the other handlers, the user languages are not refreshed here.
        clientSession.SetCompletion(session.Completion());
        return clientSession.GetState().Logout(clientSession, queryParams);
    }

    /// <summary>
    /// The subSessionId argument is not used: the entry stored under key 1 is returned, so every
    /// handler addresses the same client session.
    /// </summary>
    internal static ClientSession GetClientSession(RequestTracker session, uint subSessionId)
    {
        return session.ClientSessions()[1u];
    }
}
