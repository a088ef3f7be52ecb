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
    private string startPage;
    private int pageWidth;
    private int pageHeight;
    private bool switchToSuitableSheet;
    private int sheetId;
    private bool isDirty;
    private long throttleStartTicks;
    private long lastUpdateTicks;
    private RequestTracker.IRequestCallback completion;
    private ConnectionSettings clientInfo = new ConnectionSettings();
    private TileCache pages;
    private IDictionary<Guid, int> clients = new Dictionary<Guid, int>();

    internal ClientSession(RequestTracker tracker, uint key, ProxyContext connection)
    {
        this.tracker = tracker;
        this.key = key;
        this.connection = connection;
        lastUpdateTicks = DateTime.Now.Ticks;
        state = ClosedState;
        state.Enter(this);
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
        state.Leave(this);
        state = value;
        state.Enter(this);
    }

    /// <summary>
    /// Leaves the current state (the ASP.NET session ended).
    /// </summary>
    internal void Close()
    {
        state.Leave(this);
    }

    internal uint GetKey()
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

    internal string GetStartPage()
    {
        return startPage;
    }

    internal void SetStartPage(string value)
    {
        startPage = value;
    }

    internal int GetPageWidth()
    {
        return pageWidth;
    }

    internal void SetPageWidth(int value)
    {
        pageWidth = value;
    }

    internal int GetPageHeight()
    {
        return pageHeight;
    }

    internal void SetPageHeight(int value)
    {
        pageHeight = value;
    }

    internal bool IsSwitchToSuitableSheet()
    {
        return switchToSuitableSheet;
    }

    internal void SetSwitchToSuitableSheet(bool value)
    {
        switchToSuitableSheet = value;
    }

    internal int GetSheetId()
    {
        return sheetId;
    }

    internal void SetSheetId(int value)
    {
        sheetId = value;
    }

    internal void SetIsDirty(bool value)
    {
        isDirty = value;
    }

    internal long GetThrottleStartTicks()
    {
        return throttleStartTicks;
    }

    internal void SetThrottleStartTicks(long value)
    {
        throttleStartTicks = value;
    }

    internal long GetLastUpdateTicks()
    {
        return lastUpdateTicks;
    }

    internal RequestTracker.IRequestCallback GetCompletion()
    {
        return completion;
    }

    internal void SetCompletion(RequestTracker.IRequestCallback value)
    {
        completion = value;
    }

    /// <summary>
    /// The client's info (address, port, user, name and screen) as the client reports it.
    /// </summary>
    internal ConnectionSettings GetClientInfo()
    {
        return clientInfo;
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
