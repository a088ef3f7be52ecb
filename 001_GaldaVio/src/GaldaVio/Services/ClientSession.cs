using System;
using System.Collections.Generic;
using GaldaVio.Dom.Dynamic;

/// <summary>
/// A sub-session of a client: its state (not logged in, logged in, throttled after failed logins), its view
/// of the server (ProxyContext), the packet counters of its responses, the login profile of its user and
/// the client's info.
/// </summary>
internal sealed class ClientSession
{
    /// <summary>
    /// Something the session runs on every tick.
    /// </summary>
    internal interface ITickable
    {
    }

    internal static readonly IDynamicResponder ClosedState = new global::ClosedState();
    internal static readonly IDynamicResponder ReadingState = new global::ReadingState();
    internal static readonly IDynamicResponder ErrorState = new ThrottledRequestHandler();

    private RequestTracker tracker;
    private uint key;
    private ProxyContext connection;
    private IDynamicResponder state;
    private uint revision;
    private uint serverRevision;
    private int currentRevision;
    private ICollection<ClientDomOperation> pendingUpdates = new List<ClientDomOperation>();
    private string currentFile;
    private int startLine;
    private int endLine;
    private bool isReady;
    private int retryCount;
    private bool isDirty;
    private long lastSaveTicks;
    private long lastUpdateTicks;
    private RequestTracker.IRequestCallback activePanel;
    private ConnectionSettings displayOptions = new ConnectionSettings();
    private TileCache pages;
    private IDictionary<Guid, int> clients = new Dictionary<Guid, int>();

    internal ClientSession(RequestTracker tracker, uint key, ProxyContext connection)
    {
        this.tracker = tracker;
        this.key = key;
        this.connection = connection;
        lastUpdateTicks = DateTime.Now.Ticks;
        state = ClosedState;
        state.Subscribe(this);
    }

    internal RequestTracker GetTracker()
    {
        return tracker;
    }

    /// <summary>
    /// The state that answers the current request (asked once per request: the session is in use now).
    /// </summary>
    internal IDynamicResponder GetState()
    {
        lastUpdateTicks = DateTime.Now.Ticks;
        return state;
    }

    internal void ChangeState(IDynamicResponder value)
    {
        state.Unsubscribe(this);
        state = value;
        state.Subscribe(this);
    }

    /// <summary>
    /// Leaves the current state (the ASP.NET session ended).
    /// </summary>
    internal void Close()
    {
        state.Unsubscribe(this);
    }

    internal uint GetBaseRevision()
    {
        return key;
    }

    internal ProxyContext GetConnection()
    {
        return connection;
    }

    internal uint GetRevision()
    {
        return revision;
    }

    internal void SetRevision(uint value)
    {
        revision = value;
    }

    internal void SetServerRevision(uint value)
    {
        serverRevision = value;
    }

    internal int GetCurrentRevision()
    {
        return currentRevision;
    }

    internal void SetCurrentRevision(int value)
    {
        currentRevision = value;
    }

    internal ICollection<ClientDomOperation> GetPendingUpdates()
    {
        return pendingUpdates;
    }

    internal string GetCurrentFile()
    {
        return currentFile;
    }

    internal void SetCurrentFile(string value)
    {
        currentFile = value;
    }

    internal int GetStartLine()
    {
        return startLine;
    }

    internal void SetStartLine(int value)
    {
        startLine = value;
    }

    internal int GetEndLine()
    {
        return endLine;
    }

    internal void SetEndLine(int value)
    {
        endLine = value;
    }

    internal bool IsReady()
    {
        return isReady;
    }

    internal void SetIsReady(bool value)
    {
        isReady = value;
    }

    internal int GetRetryCount()
    {
        return retryCount;
    }

    internal void SetRetryCount(int value)
    {
        retryCount = value;
    }

    internal void SetIsDirty(bool value)
    {
        isDirty = value;
    }

    internal long GetLastSaveTicks()
    {
        return lastSaveTicks;
    }

    internal void SetLastSaveTicks(long value)
    {
        lastSaveTicks = value;
    }

    internal long GetLastUpdateTicks()
    {
        return lastUpdateTicks;
    }

    internal RequestTracker.IRequestCallback GetActivePanel()
    {
        return activePanel;
    }

    internal void SetActivePanel(RequestTracker.IRequestCallback value)
    {
        activePanel = value;
    }

    /// <summary>
    /// The client's info (address, port, user, name and screen) as the client reports it.
    /// </summary>
    internal ConnectionSettings GetDisplayOptions()
    {
        return displayOptions;
    }

    /// <summary>
    /// The pages the logged-in session has loaded (null before its client info).
    /// </summary>
    internal TileCache GetPages()
    {
        return pages;
    }

    internal void SetPages(TileCache value)
    {
        pages = value;
    }

    /// <summary>
    /// The session's client id in the job store of each station domain it is connected to.
    /// </summary>
    internal IDictionary<Guid, int> GetClients()
    {
        return clients;
    }
}
