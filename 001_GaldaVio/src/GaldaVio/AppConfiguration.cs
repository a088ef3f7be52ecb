/*
 * Reads the server's settings from the application's appSettings section into private fields and
 * serves them through get and set pairs. Load must run before the getters hold anything. Required
 * keys throw when missing. Optional numeric keys get defaults and range clamps. The template and
 * resource directories are turned into absolute paths against a base directory, and a per-account
 * table of five strings is filled. The per-account getters read that table by fixed index and
 * return a fallback string for accounts it does not hold.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

/// <summary>
/// Class that manages the configuration of the server
/// This includes configuration section, and common shared parameters
/// </summary>
internal sealed class AppConfiguration
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AppConfiguration));

    #region attributes
    /// <summary>
    /// Keyed by account name. Each list holds five strings in the order AddAccountOptions reads
    /// them: index 0 is read by GetOwner, 1 by GetCreatedBy, 2 by GetUpdatedBy, 3 by GetNotes and 4
    /// by GetSummary.
    /// </summary>
    private IDictionary<string, IList<object>> _accountOptions = new Dictionary<string, IList<object>>();
    private string _projectDirectory;
    private string _startPage;
    private string _localDataFolder;
    private string _templateDirectory;
    private string _resourceDirectory;
    private int _pageCacheSize;
    private uint _startupDelay;
    private int _retryAttempts;
    private int _expiryMinutes;
    private string _serviceUrl;
    private string _accountName;
    private int _maxSessions;
    #endregion

    #region constructor
    public AppConfiguration()
    {
    }
    #endregion

    internal string GetProjectDirectory()
    {
        return _projectDirectory;
    }

    internal void SetProjectDirectory(string value)
    {
        _projectDirectory = value;
    }

    internal string GetStartPage()
    {
        return _startPage;
    }

    internal void SetStartPage(string value)
    {
        _startPage = value;
    }

    internal string GetLocalDataFolder()
    {
        return _localDataFolder;
    }

    internal void SetLocalDataFolder(string value)
    {
        _localDataFolder = value;
    }

    internal string GetTemplateDirectory()
    {
        return _templateDirectory;
    }

    internal void SetTemplateDirectory(string value)
    {
        _templateDirectory = value;
    }

    internal string GetResourceDirectory()
    {
        return _resourceDirectory;
    }

    internal void SetResourceDirectory(string value)
    {
        _resourceDirectory = value;
    }

    internal int GetPageCacheSize()
    {
        return _pageCacheSize;
    }

    internal void SetPageCacheSize(int value)
    {
        _pageCacheSize = value;
    }

    internal uint GetStartupDelay()
    {
        return _startupDelay;
    }

    internal void SetStartupDelay(uint value)
    {
        _startupDelay = value;
    }

    internal int GetRetryAttempts()
    {
        return _retryAttempts;
    }

    internal void SetRetryAttempts(int value)
    {
        _retryAttempts = value;
    }

    internal int GetExpiryMinutes()
    {
        return _expiryMinutes;
    }

    internal void SetExpiryMinutes(int value)
    {
        _expiryMinutes = value;
    }

    internal string GetServiceUrl()
    {
        return _serviceUrl;
    }

    internal void SetServiceUrl(string value)
    {
        _serviceUrl = value;
    }

    internal string GetAccountName()
    {
        return _accountName;
    }

    internal void SetAccountName(string value)
    {
        _accountName = value;
    }

    internal int GetMaxSessions()
    {
        return _maxSessions;
    }

    internal void SetMaxSessions(int value)
    {
        _maxSessions = value;
    }

    /// <summary>
    /// A missing required key throws out of Load partway through, and fields set before it keep
    /// their new values. _accountOptions is only ever added to, so a second call throws
    /// ArgumentException when AddAccountOptions repeats an account key.
    /// </summary>
    internal void Load(string baseDirectory)
    {
        if (log.IsInfoEnabled)
        {
            log.Info(ResourceStringTable.GetString(-386572585));
        }
        SetProjectDirectory(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572554)));
        SetLocalDataFolder(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572569)));
        SetStartPage(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572799)));
        SetTemplateDirectory(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572747)));
        // The raw value is stored first and then replaced by its rooted form. A relative value
        // such as templates with base directory /srv/app becomes /srv/app/templates, while an
        // already rooted path is kept as is.
        SetTemplateDirectory(MakeRooted(GetTemplateDirectory(), baseDirectory));
        SetResourceDirectory(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572716)));
        SetResourceDirectory(MakeRooted(GetResourceDirectory(), baseDirectory));
        try
        {
            // Values outside 1 to 50 become 50, so 0 or 80 becomes 50 and 20 stays 20. Non-numeric
            // text is caught as a FormatException and also gives 50, and an absent key parses the
            // default string 50.
            SetMaxSessions(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572723), 50.ToString())));
            if (GetMaxSessions() <= 0 || GetMaxSessions() > 50)
            {
                SetMaxSessions(50);
            }
        }
        catch (Exception)
        {
            SetMaxSessions(50);
        }
        try
        {
            // Text that Convert cannot parse becomes 5. A parsed negative value passes here and is
            // raised to 0 by the check after the startup delay.
            SetPageCacheSize(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572701), ResourceStringTable.GetString(-386572392))));
        }
        catch (Exception)
        {
            SetPageCacheSize(5);
        }
        try
        {
            // Parsed as unsigned, so a negative setting such as -1 raises an OverflowException and
            // ends up as 0, the same as non-numeric text.
            SetStartupDelay(System.Convert.ToUInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572416), ResourceStringTable.GetString(-386572365))));
        }
        catch (Exception)
        {
            SetStartupDelay(0u);
        }
        if (GetPageCacheSize() < 0)
        {
            SetPageCacheSize(0);
        }
        // This and the expiry conversion are outside any try block, so a non-numeric setting lets
        // the FormatException leave Load. A parsed value of 0 or less becomes 3.
        SetRetryAttempts(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572357), ResourceStringTable.GetString(-386572325))));
        if (GetRetryAttempts() <= 0)
        {
            SetRetryAttempts(3);
        }
        // A negative value becomes 60, while 0 is kept, unlike retry attempts where 0 is also
        // replaced.
        SetExpiryMinutes(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572349), ResourceStringTable.GetString(-386572313))));
        if (GetExpiryMinutes() < 0)
        {
            SetExpiryMinutes(60);
        }
        SetServiceUrl(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572528)));
        SetAccountName(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572540)));
        LoadAccountOptions();

        if (log.IsInfoEnabled)
        {
            LogSettings();
            log.Info(ResourceStringTable.GetString(-386572485));
        }
    }

    private void LogSettings()
    {
        log.Info(ResourceStringTable.GetString(-386572458) + GetPageCacheSize());
        log.Info(ResourceStringTable.GetString(-386572467) + GetRetryAttempts());
        log.Info(ResourceStringTable.GetString(-386572433) + GetExpiryMinutes());
    }

    /// <summary>
    /// Path.Combine is applied only to relative paths, so an absolute setting ignores
    /// baseDirectory.
    /// </summary>
    private string MakeRooted(string path, string baseDirectory)
    {
        if (!System.IO.Path.IsPathRooted(path))
        {
            path = System.IO.Path.Combine(baseDirectory, path);
        }
        return path;
    }

    /// <summary>
    /// The account name is lowercased with the invariant culture before the lookup, so a null
    /// account throws NullReferenceException. An account not in the table returns the resource
    /// fallback instead of the stored summary.
    /// </summary>
    internal string GetSummary(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574155);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[4] as string;
        }
        return value;
    }

    /// <summary>
    /// Same lookup and fallback pattern as GetSummary, reading index 0.
    /// </summary>
    internal string GetOwner(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574143);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[0] as string;
        }
        return value;
    }

    internal string GetCreatedBy(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574129);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[1] as string;
        }
        return value;
    }

    internal string GetUpdatedBy(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574088);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[2] as string;
        }
        return value;
    }

    internal string GetNotes(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574106);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[3] as string;
        }
        return value;
    }

    private void LoadAccountOptions()
    {
        AddAccountOptions(ResourceStringTable.GetString(-386574320));
        AddAccountOptions(ResourceStringTable.GetString(-386574307));
    }

    /// <summary>
    /// Each option is read from the key formed by appending a fixed suffix to the account name, and
    /// all five are required. Dictionary.Add throws ArgumentException if the account is already
    /// present.
    /// </summary>
    private void AddAccountOptions(string account)
    {
        List<object> options = new List<object>();
        _accountOptions.Add(account, options);
        options.Add(GetRequiredAppSettingValue(account + ResourceStringTable.GetString(-386574288)));
        options.Add(GetRequiredAppSettingValue(account + ResourceStringTable.GetString(-386574293)));
        options.Add(GetRequiredAppSettingValue(account + ResourceStringTable.GetString(-386574261)));
        options.Add(GetRequiredAppSettingValue(account + ResourceStringTable.GetString(-386574235)));
        options.Add(GetRequiredAppSettingValue(account + ResourceStringTable.GetString(-386573948)));
    }

    /// <summary>
    /// AppSettings returns null only for an absent key, so a key present with an empty value
    /// passes. The exception message is the key followed by a resource suffix.
    /// </summary>
    private string GetRequiredAppSettingValue(string key)
    {
        string value = ConfigurationManager.AppSettings[key];
        if (value == null)
        {
            throw new Exception(key + ResourceStringTable.GetString(-386573899));
        }
        return value;
    }

    /// <summary>
    /// Falls back only when the key is absent. A present but non-numeric value is returned
    /// unchanged and left for the caller's Convert call to reject.
    /// </summary>
    private string GetAppSettingValue(string key, string defaultValue)
    {
        var raw = System.Configuration.ConfigurationManager.AppSettings[key];
        return raw == null ? defaultValue : raw;
    }
}
