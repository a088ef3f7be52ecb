using System.Collections.Generic;

/// <summary>
/// The profile of each user (its alarm sheet: start page, page size, inactivity time-out, page links it may
/// use), as the administration pages keep them in the server's database; a user without a sheet gets the
/// defaults. Also checks a login against the station's users.
/// </summary>
internal sealed class RouteTable
{
    private int maxSessions;

    internal RouteTable(int maxSessions)
    {
        this.maxSessions = maxSessions;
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
    /// Checks a login against the station's users (the client sends the MD5 hash of the password): 0 = the user
    /// may log in, 1 = unknown user or wrong password, 2 = every seat of the session table is taken.
    /// </summary>
    internal int CheckLogin(string user, string password, ProxyContext proxy)
    {
        string stored = proxy.GetConfiguration().GetUserPassword(user);
        if (stored == null || string.Compare(HashHelper.ComputeMd5Hash(stored), password, true) != 0)
        {
            return 1;
        }
        if (new SqliteDataAccess(ConnectionFactory.GetConnection()).CountRecords() >= maxSessions)
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// The id of the user's sheet (0: none).
    /// </summary>
    internal int GetSheetId(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet == null ? 0 : sheet.GetId();
    }

    /// <summary>
    /// Seconds without input after which the user's session goes back to its start page (0: never).
    /// </summary>
    internal int GetInactivityTimeoutSeconds(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet == null ? 0 : sheet.InactivityTimeoutInSeconds;
    }

    internal string GetFileName(string user)
    {
        return GetStartPage(user);
    }

    internal int GetPageWidth(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet == null ? 0 : sheet.Width;
    }

    internal int GetPageHeight(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet == null ? 0 : sheet.Height;
    }

    /// <summary>
    /// Whether the user's session switches to the page that suits the device.
    /// </summary>
    internal bool IsSwitchToSuitableSheet(string user)
    {
        AlarmSheetConfig sheet = GetSheet(user);
        return sheet != null && sheet.SwitchToSuitableSheet;
    }

    /// <summary>
    /// Whether the ASP.NET session is still in use.
    /// </summary>
    internal bool IsSessionActive(string sessionId)
    {
        return !SessionManager.IsSessionExpired(sessionId);
    }
}
