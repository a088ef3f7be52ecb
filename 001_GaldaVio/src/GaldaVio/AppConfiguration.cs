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

    internal string GetPrimaryName()
    {
        return _projectDirectory;
    }

    internal void SetPrimaryName(string value)
    {
        _projectDirectory = value;
    }

    internal string GetSecondaryName()
    {
        return _startPage;
    }

    internal void SetSecondaryName(string value)
    {
        _startPage = value;
    }

    internal string GetTertiaryName()
    {
        return _localDataFolder;
    }

    internal void SetTertiaryName(string value)
    {
        _localDataFolder = value;
    }

    internal string GetPrimaryDirectory()
    {
        return _templateDirectory;
    }

    internal void SetPrimaryDirectory(string value)
    {
        _templateDirectory = value;
    }

    internal string GetSecondaryDirectory()
    {
        return _resourceDirectory;
    }

    internal void SetSecondaryDirectory(string value)
    {
        _resourceDirectory = value;
    }

    internal int GetMaxItems()
    {
        return _pageCacheSize;
    }

    internal void SetMaxItems(int value)
    {
        _pageCacheSize = value;
    }

    internal uint GetThreshold()
    {
        return _startupDelay;
    }

    internal void SetThreshold(uint value)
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

    internal int GetBufferSize()
    {
        return _maxSessions;
    }

    internal void SetBufferSize(int value)
    {
        _maxSessions = value;
    }

    internal void Load(string baseDirectory)
    {
        if (log.IsInfoEnabled)
        {
            log.Info(ResourceStringTable.GetString(-386572585));
        }
        SetPrimaryName(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572554)));
        SetTertiaryName(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572569)));
        SetSecondaryName(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572799)));
        SetPrimaryDirectory(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572747)));
        SetPrimaryDirectory(MakeRooted(GetPrimaryDirectory(), baseDirectory));
        SetSecondaryDirectory(GetRequiredAppSettingValue(ResourceStringTable.GetString(-386572716)));
        SetSecondaryDirectory(MakeRooted(GetSecondaryDirectory(), baseDirectory));
        try
        {
            SetBufferSize(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572723), 50.ToString())));
            if (GetBufferSize() <= 0 || GetBufferSize() > 50)
            {
                SetBufferSize(50);
            }
        }
        catch (Exception)
        {
            SetBufferSize(50);
        }
        try
        {
            SetMaxItems(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572701), ResourceStringTable.GetString(-386572392))));
        }
        catch (Exception)
        {
            SetMaxItems(5);
        }
        try
        {
            SetThreshold(System.Convert.ToUInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572416), ResourceStringTable.GetString(-386572365))));
        }
        catch (Exception)
        {
            SetThreshold(0u);
        }
        if (GetMaxItems() < 0)
        {
            SetMaxItems(0);
        }
        SetRetryAttempts(System.Convert.ToInt32(GetAppSettingValue(ResourceStringTable.GetString(-386572357), ResourceStringTable.GetString(-386572325))));
        if (GetRetryAttempts() <= 0)
        {
            SetRetryAttempts(3);
        }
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
        log.Info(ResourceStringTable.GetString(-386572458) + GetMaxItems());
        log.Info(ResourceStringTable.GetString(-386572467) + GetRetryAttempts());
        log.Info(ResourceStringTable.GetString(-386572433) + GetExpiryMinutes());
    }

    private string MakeRooted(string path, string baseDirectory)
    {
        if (!System.IO.Path.IsPathRooted(path))
        {
            path = System.IO.Path.Combine(baseDirectory, path);
        }
        return path;
    }

    internal string GetFifthValue(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574155);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[4] as string;
        }
        return value;
    }

    internal string GetFirstValue(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574143);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[0] as string;
        }
        return value;
    }

    internal string GetSecondValue(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574129);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[1] as string;
        }
        return value;
    }

    internal string GetThirdValue(string account)
    {
        IList<object> options;
        string value = ResourceStringTable.GetString(-386574088);
        if (_accountOptions.TryGetValue(account.ToLowerInvariant(), out options))
        {
            value = options[2] as string;
        }
        return value;
    }

    internal string GetFourthValue(string account)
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

    private string GetRequiredAppSettingValue(string key)
    {
        string value = ConfigurationManager.AppSettings[key];
        if (value == null)
        {
            throw new Exception(key + ResourceStringTable.GetString(-386573899));
        }
        return value;
    }

    private string GetAppSettingValue(string key, string defaultValue)
    {
        var raw = System.Configuration.ConfigurationManager.AppSettings[key];
        return raw == null ? defaultValue : raw;
    }
}
