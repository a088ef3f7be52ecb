using System;
using System.Collections.Generic;
using System.Configuration;
using GaldaVio.Dom.Dynamic;
using log4net;

/// <summary>
/// The state of a logged-in sub-session: it shows the user's pages (client info, events, polls, reload,
/// logout). Its pages are the session's page cache; their data points come from the job store of each
/// station domain, in which the session is a client.
/// </summary>
internal sealed class ReadingState : DynamicRequestHandlerBase
{
    private static readonly ILog log = LogManager.GetLogger(typeof(ReadingState));

    /// <summary>
    /// The session has logged in: it takes a seat in the session table, its failed logins are forgotten, its
    /// pages run in mode 1 (a control the user has locked reports its changes to the page's inspector).
    /// </summary>
    public override void Enter(ClientSession session)
    {
        ProxyContext proxy = session.GetConnection();
        proxy.SetRetries(proxy.GetAppConfiguration().GetRetryAttempts());
        proxy.SetEnabled(true);
        new SqliteDataAccess(ConnectionFactory.GetConnection()).InsertEntry((int)session.GetKey(), session.GetTracker().SessionId());
    }

    /// <summary>
    /// The session logs out or ends: it leaves the job stores, drops its pages and frees its seat.
    /// </summary>
    public override void Leave(ClientSession session)
    {
        IConfigurationStore stations = session.GetConnection().GetConfiguration();
        foreach (KeyValuePair<Guid, int> client in session.GetClients())
        {
            IJobStore store = stations.FindById(client.Key);
            if (store != null)
            {
                store.DisconnectClient(client.Value);
            }
        }
        session.GetClients().Clear();
        session.SetPages(null);
        new SqliteDataAccess(ConnectionFactory.GetConnection()).DeleteByName(session.GetTracker().SessionId());
    }

    /// <summary>
    /// Client info: the client's screen decides the size of the user's start page, which is answered whole.
    /// </summary>
    public override ServerResponse HandleClientInfo(ClientSession session, IDictionary<string, string> parameters)
    {
        return ExecuteWithParams(session, parameters, current =>
        {
            current.GetClientInfo().ApplyDictionary(parameters);
            ShowStartPage(current);
            return BuildPage(current.GetPages().GetCurrentEntry());
        });
    }

    /// <summary>
    /// An event of the client goes to the current page; the answer is what the pages changed, with what the
    /// station answered meanwhile.
    /// </summary>
    public override ServerResponse HandleEvent(ClientSession session, IDictionary<string, object> parameters)
    {
        return ExecuteSafely(session, current =>
        {
            DomDocument document = current.GetPages().GetCurrentEntry();
            if (CheckReset(current, parameters))
            {
                return BuildPage(document);
            }
            object message;
            parameters.TryGetValue(RequestParameters.PARAM_NAME_EVENT, out message);
            document.DispatchClientMessage(message as string, parameters);
            return Deliver(current, document);
        });
    }

    /// <summary>
    /// Poll: the pages run their periodic work (inactivity time-out, pending control updates); the values and
    /// errors the job stores hold for the session go to them; their changes are the answer (the whole page when
    /// the current page changed).
    /// </summary>
    public override ServerResponse Poll(ClientSession session, IDictionary<string, string> parameters)
    {
        return ExecuteWithParams(session, parameters, current =>
        {
            DomDocument document = current.GetPages().GetCurrentEntry();
            current.GetPages().FlushUpdates(true);
            return Deliver(current, document);
        });
    }

    /// <summary>
    /// Reload: with the reload flag the client reloads the application; else the current page is read again
    /// and answered whole.
    /// </summary>
    public override ServerResponse Reload(ClientSession session, IDictionary<string, object> parameters)
    {
        if (parameters.ContainsKey(RequestParameters.PARAM_NAME_RELOAD))
        {
            return ProcessReset(session, parameters);
        }
        return ExecuteSafely(session, current => BuildPage(current.GetPages().ResetCurrentEntry()));
    }

    /// <summary>
    /// Logout: the session leaves this state and its HTTP session is abandoned.
    /// </summary>
    public override ServerResponse Logout(ClientSession session, IDictionary<string, object> parameters)
    {
        session.ChangeState(ClientSession.ClosedState);
        if (session.GetCompletion() != null)
        {
            session.GetCompletion().Complete();
        }
        return ResetState(session);
    }

    /// <summary>
    /// Opens the session's page cache on the user's start page in the size that fits: the size the user's
    /// sheet gives, or the client's screen when the sheet gives none or asks for the suitable size. The pages
    /// are read under the lock of the station's vis project (appSettings ProjectName) they belong to.
    /// </summary>
    private void ShowStartPage(ClientSession session)
    {
        ProxyContext proxy = session.GetConnection();
        AppConfiguration configuration = proxy.GetAppConfiguration();
        RenderOptions screen = session.GetClientInfo().Screen();
        string projectName = ConfigurationManager.AppSettings[ResourceStringTable.GetString(-386504005)];
        TileCache pages = new TileCache(configuration.GetProjectDirectory(), screen, proxy.GetConfiguration().GetProjectLock(projectName));
        pages.SetSettings(proxy);
        pages.AddCreated((sender, e) => Connect(session, (e as ItemChangedEventArgs).GetItem()));
        pages.AddChanged((sender, e) => SendValue(session, e as EntryEventArgs));
        session.SetPages(pages);
        string startPage = session.GetStartPage();
        if (string.IsNullOrEmpty(startPage))
        {
            startPage = configuration.GetStartPage();
        }
        int width = session.GetPageWidth();
        int height = session.GetPageHeight();
        if (session.IsSwitchToSuitableSheet() || width == 0 || height == 0)
        {
            width = screen.GetWidth();
            height = screen.GetHeight();
        }
        pages.ShowPage(startPage, 0, width, height);
    }

    /// <summary>
    /// The page's views get their data through the session (a scene names its data points so); the session
    /// becomes a client of the job store of each domain the page uses (starting the store) and subscribes the
    /// page's data points.
    /// </summary>
    private void Connect(ClientSession session, DomDocument document)
    {
        for (int i = 0; i < document.GetChildCount(); i++)
        {
            AttachDataRequests(session, document.GetChildAt(i));
        }
        IConfigurationStore stations = session.GetConnection().GetConfiguration();
        IDictionary<Guid, HashSet<GuidPairKey>> subscriptions = document.GetSubscriptions();
        HashSet<Guid> domains = document.GetActiveIds();
        domains.UnionWith(subscriptions.Keys);
        foreach (Guid domain in domains)
        {
            IJobStore store = stations.FindById(domain);
            if (store == null)
            {
                log.Warn(ResourceStringTable.GetString(-386504004) + domain);
                continue;
            }
            int clientId;
            if (!session.GetClients().TryGetValue(domain, out clientId))
            {
                store.Start();
                clientId = store.ConnectClient();
                session.GetClients()[domain] = clientId;
            }
            HashSet<GuidPairKey> keys;
            if (subscriptions.TryGetValue(domain, out keys))
            {
                store.Subscribe(clientId, keys);
            }
        }
    }

    private void AttachDataRequests(ClientSession session, ElementNode element)
    {
        if (element is ViewBase)
        {
            (element as ViewBase).AddDataRequestHandler((sender, e) => FillRequest(session, sender, e as ContextEventArgs));
        }
        if (element is IEventSource)
        {
            IEventSource children = element as IEventSource;
            for (int i = 0; i < children.GetChildCount(); i++)
            {
                if (children.GetChildAt(i) != null)
                {
                    AttachDataRequests(session, children.GetChildAt(i));
                }
            }
        }
    }

    /// <summary>
    /// A value a control of the session's pages writes goes to the job store of its domain.
    /// </summary>
    private void SendValue(ClientSession session, EntryEventArgs args)
    {
        TimedValueItem item = args == null ? null : args.GetItemEntry();
        int clientId;
        if (item != null && session.GetClients().TryGetValue(item.GetKey().GetFirstId(), out clientId))
        {
            session.GetConnection().GetConfiguration().FindById(item.GetKey().GetFirstId()).SendValue(clientId, item);
        }
    }

    /// <summary>
    /// Fills a view's data request from the job store of the data point's domain, or hands the data the client
    /// sent with it to the store: a scene (subscription session), a time-switch schedule (dynamic panel), the
    /// archive properties (viewer), the sheets (sheet selection). A series (node, rows) is asked of the station;
    /// its values come with a later poll.
    /// </summary>
    private void FillRequest(ClientSession session, object sender, ContextEventArgs request)
    {
        IConfigurationStore stations = session.GetConnection().GetConfiguration();
        if (request is RequestContext)
        {
            RequestContext sheets = request as RequestContext;
            IJobStore current = stations.GetCurrent();
            if (sheets.GetValues() != null)
            {
                current.SetGlobalProperties(sheets.GetPayload(), sheets.GetValues());
            }
            else
            {
                sheets.SetValues(current.GetGlobalProperties());
            }
            return;
        }
        GuidPairKey key = request is NodeContext2 ? (request as NodeContext2).GetNode()
            : request is ScopedDataRequest ? (request as ScopedDataRequest).GetRequestKey()
            : request is NodeContext ? (request as NodeContext).GetNode() : (request as RowSetController).GetNode();
        IJobStore store = stations.FindById(key.GetFirstId());
        Guid id = key.GetSecondId();
        if (request is NodeContext2)
        {
            NodeContext2 scene = request as NodeContext2;
            if (scene.GetAttributes() != null)
            {
                store.SetSceneObject(id, scene.GetAttributes());
            }
            else
            {
                scene.SetAttributes(store.GetSceneObject(id));
            }
        }
        else if (request is ScopedDataRequest)
        {
            ScopedDataRequest data = request as ScopedDataRequest;
            if (data.GetArguments() != null && sender is DynamicPanel)
            {
                store.SetSchedule(id, data.GetArguments());
            }
            else if (data.GetArguments() != null)
            {
                store.SetArchiveProperties(id, data.GetArguments());
            }
            else
            {
                data.SetArguments(sender is DynamicPanel ? store.GetSchedule(id) : store.GetArchiveProperties(id));
            }
        }
        else
        {
            int clientId;
            if (session.GetClients().TryGetValue(key.GetFirstId(), out clientId))
            {
                store.RequestArchive(clientId, key, session.GetConnection().GetCacheLimit());
            }
        }
    }

    /// <summary>
    /// Hands the values and errors the job stores hold for the session to its pages, and answers what the
    /// pages changed since the document was the current one.
    /// </summary>
    private IList<ClientDomOperation> Deliver(ClientSession session, DomDocument document)
    {
        TileCache pages = session.GetPages();
        IConfigurationStore stations = session.GetConnection().GetConfiguration();
        List<ClientDomOperation> errors = new List<ClientDomOperation>();
        foreach (KeyValuePair<Guid, int> client in new List<KeyValuePair<Guid, int>>(session.GetClients()))
        {
            IJobStore store = stations.FindById(client.Key);
            foreach (EntryEventArgs message in store.GetMessages(client.Value))
            {
                pages.NotifyStatusChanged(store, message);
            }
            foreach (Exception error in store.GetErrors(client.Value))
            {
                errors.AddRange(BuildErrorOps(error));
            }
        }
        IList<ClientDomOperation> operations = CollectOperations(session, document);
        foreach (ClientDomOperation error in errors)
        {
            operations.Add(error);
        }
        return operations;
    }

    /// <summary>
    /// What the session's pages changed: the whole current page if it is another one than before.
    /// </summary>
    private IList<ClientDomOperation> CollectOperations(ClientSession session, DomDocument before)
    {
        DomDocument document = session.GetPages().GetCurrentEntry();
        if (document != before)
        {
            return BuildPage(document);
        }
        return document.GetPendingOperations();
    }

    private IList<ClientDomOperation> BuildPage(DomDocument document)
    {
        document.GetPendingOperations();
        return document.BuildClientOperations();
    }
}
