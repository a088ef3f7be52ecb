using System.Collections.Generic;

/// <summary>
/// The users that may log in and the profile of each (its alarm sheet: start page, page size, inactivity
/// time-out, page links it may use), as the administration pages keep them in the server's database.
/// Also checks a login.
/// </summary>
internal sealed class RouteTable
{
    private int bufferSize;

    internal RouteTable(int bufferSize)
    {
        this.bufferSize = bufferSize;
    }

    private AlarmSheetConfig GetSheet(string user)
    {
        return AlarmAccessManager.GetInstance().GetAlarmByName(user);
    }

    internal bool Contains(string user)
    {
        return user != null && GetSheet(user) != null;
    }

    internal string GetStartPage(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet == null ? null : sheet.StartSheet;
    }

    internal IDictionary<GuidPairKey, bool> GetPermissions(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet == null ? null : sheet.GetAlarmStates();
    }

    /// <summary>
    /// Checks a login: 0 = the user may log in, 1 = unknown user or wrong password, 2 = the user has no
    /// alarm sheet (nothing to show).
    /// </summary>
    internal int GoElementModify(string user, string password, ProxyContext session)
    {
        if (!AlarmAccessManager.GetInstance().TryLogin(user, password, user))
        {
            return 1;
        }
        if (GetSheet(user) == null)
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// The id of the user's sheet.
    /// </summary>
    internal int GetRetryCount(string user)
    {
        return GetSheet(user).GetRetryCount();
    }

    /// <summary>
    /// Seconds without input after which the user's session goes back to its start page (0: never).
    /// </summary>
    internal int GetClientWaitDuration(string user)
    {
        return GetSheet(user).InactivityTimeoutInSeconds;
    }

    internal string GetFileName(string user)
    {
        return GetSheet(user).StartSheet;
    }

    internal int GetStartLine(string user)
    {
        return GetSheet(user).Width;
    }

    internal int GetEndLine(string user)
    {
        return GetSheet(user).Height;
    }

    /// <summary>
    /// Whether the user's session switches to the page that suits the device.
    /// </summary>
    internal bool IsReady(string user)
    {
        return GetSheet(user).SwitchToSuitableSheet;
    }

    /// <summary>
    /// Whether the ASP.NET session is still in use.
    /// </summary>
    internal bool IsRefreshStep(string sessionId)
    {
        return !SessionManager.IsSessionExpired(sessionId);
    }
}
