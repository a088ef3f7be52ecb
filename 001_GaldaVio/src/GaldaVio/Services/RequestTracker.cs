using System.Collections.Generic;

/// <summary>
/// What the server knows of one ASP.NET session: the client's address, the session id, the server's global
/// context, the sub-sessions (ClientSession by key, the first one is 1) and the callback that ends the
/// ASP.NET session.
/// </summary>
internal sealed class RequestTracker
{
    /// <summary>
    /// Ends the ASP.NET session of a tracker.
    /// </summary>
    internal interface IRequestCallback
    {
        void Complete();
    }

    private string remoteAddress;
    private string sessionId;
    private ISessionContext context;
    private IDictionary<uint, ClientSession> clientSessions = new Dictionary<uint, ClientSession>();
    private IRequestCallback completion;

    internal RequestTracker(string remoteAddress, string sessionId, ISessionContext context)
    {
        this.remoteAddress = remoteAddress;
        this.sessionId = sessionId;
        this.context = context;
    }

    internal string RemoteAddress()
    {
        return remoteAddress;
    }

    internal string SessionId()
    {
        return sessionId;
    }

    internal ISessionContext Context()
    {
        return context;
    }

    internal IDictionary<uint, ClientSession> ClientSessions()
    {
        return clientSessions;
    }

    internal IRequestCallback Completion()
    {
        return completion;
    }

    internal void SetCompletion(IRequestCallback value)
    {
        completion = value;
    }

    /// <summary>
    /// Opens a new sub-session on the session view, not logged in yet.
    /// </summary>
    internal ClientSession Register(ProxyContext proxy)
    {
        uint key = (uint)clientSessions.Count + 1u;
        ClientSession session = new ClientSession(this, key, proxy);
        clientSessions.Add(key, session);
        return session;
    }

    /// <summary>
    /// Closes every sub-session.
    /// </summary>
    internal void CancelAll()
    {
        foreach (ClientSession session in clientSessions.Values)
        {
            session.Close();
        }
        clientSessions.Clear();
    }
}
