using System.Web.SessionState;

/// <summary>
/// 建构会话。
/// </summary>
internal sealed class SessionAbandoner : RequestTracker.IRequestCallback
{
    /// <summary>
    /// 原始Http会话。
    /// </summary>
    private HttpSessionState session;

    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    /// <param name="session">原始会话。</param>
    internal SessionAbandoner(HttpSessionState session)
    {
        this.session = session;
    }

    /// <summary>
    /// 销毁会话。
    /// </summary>
    public void Complete()
    {
        // Ends the session captured at construction; ASP.NET discards its state once the current
        // request finishes.
        session.Abandon();
    }
}
