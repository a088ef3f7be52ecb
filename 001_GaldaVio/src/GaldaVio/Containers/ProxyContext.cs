/*
 * Wraps an inner session context: the application-wide values (configuration, lookup tables,
 * record sets, router, sync job, catalogs and languages) are read and written by forwarding each
 * call to it. Per-user values such as the policy, loaders, resolver, user languages, filter,
 * retries, user name and activity and lock state are kept in this proxy's own fields. SetTarget
 * must be called before any forwarded accessor, because each one goes through GetTarget without a
 * null check. GetCatalog ties the parts together: it turns the user's language list into lowercase
 * tags and resolves them against the supported catalog languages. It caches one Catalog per
 * resolved language in the target's shared catalog dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using log4net;
using NGettext;

internal sealed class ProxyContext : ISessionContext, IProjectSettings
{
    /// <summary>
    /// Kept on the proxy itself rather than forwarded to the target, so GetPolicy and SetPolicy
    /// never touch the wrapped context.
    /// </summary>
    internal IRecordProperties Policy;
    private ISessionContext _target;
    private IDocumentLoader _documentLoader;
    private ICatalogLoader _descriptorReader;
    private ControlFactory _controlFactory;
    private IStringResolver _resolver;
    private string[] _userLanguages;
    private IFilterSet _filter;
    private bool _enabled;
    private int _retryCount;
    private int _retries;
    private int _throttleSeconds;
    private string _userName;
    private long _inactivityTimeoutTicks;
    private long _lastActivityTicks;
    private bool _isLocked;
    /// <summary>
    /// Created with the proxy and never replaced, since there is no setter, so GetResourceProvider
    /// returns the same instance for the proxy's lifetime.
    /// </summary>
    private ResourceProvider _resources = new ResourceProvider();

    /// <summary>
    /// The Logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(ProxyContext));

    public ProxyContext()
    {
    }

    internal ISessionContext GetTarget()
    {
        return _target;
    }

    /// <summary>
    /// Every forwarding accessor reads this reference on each call, so replacing the target
    /// redirects all of them at once; before it is set they throw NullReferenceException.
    /// </summary>
    internal void SetTarget(ISessionContext target)
    {
        _target = target;
    }

    public AppConfiguration GetAppConfiguration()
    {
        return GetTarget().GetAppConfiguration();
    }

    public void SetAppConfiguration(AppConfiguration value)
    {
        GetTarget().SetAppConfiguration(value);
    }

    public PairLookup GetPairLookup()
    {
        return GetTarget().GetPairLookup();
    }

    public void SetPairLookup(PairLookup value)
    {
        GetTarget().SetPairLookup(value);
    }

    public IDictionary<string, IRecordProperties> GetRecordSets()
    {
        return GetTarget().GetRecordSets();
    }

    public void SetRecordSets(IDictionary<string, IRecordProperties> value)
    {
        GetTarget().SetRecordSets(value);
    }

    public IRecordProperties GetPolicy()
    {
        return Policy;
    }

    public void SetPolicy(IRecordProperties value)
    {
        Policy = value;
    }

    public IConfigurationStore GetConfiguration()
    {
        return GetTarget().GetConfiguration();
    }

    public void SetConfiguration(IConfigurationStore value)
    {
        GetTarget().SetConfiguration(value);
    }

    public string GetRootPath()
    {
        return GetTarget().GetRootPath();
    }

    public void SetRootPath(string value)
    {
        GetTarget().SetRootPath(value);
    }

    /// <summary>
    /// The explicit IProjectSettings members route to the public methods, so both interfaces read
    /// and write the same value on the target.
    /// </summary>
    string IProjectSettings.GetRootPath()
    {
        return GetRootPath();
    }

    void IProjectSettings.SetRootPath(string value)
    {
        SetRootPath(value);
    }

    public Exception GetLastError()
    {
        return GetTarget().GetLastError();
    }

    public void SetLastError(Exception value)
    {
        GetTarget().SetLastError(value);
    }

    public RouteTable GetRouter()
    {
        return GetTarget().GetRouter();
    }

    public void SetRouter(RouteTable value)
    {
        GetTarget().SetRouter(value);
    }

    public FileSyncJob GetSyncJob()
    {
        return GetTarget().GetSyncJob();
    }

    public void SetSyncJob(FileSyncJob value)
    {
        GetTarget().SetSyncJob(value);
    }

    public HashSet<string> GetSupportedLanguages()
    {
        return GetTarget().GetSupportedLanguages();
    }

    public void SetSupportedLanguages(HashSet<string> value)
    {
        GetTarget().SetSupportedLanguages(value);
    }

    public string GetCatalogDirectory()
    {
        return GetTarget().GetCatalogDirectory();
    }

    public void SetCatalogDirectory(string value)
    {
        GetTarget().SetCatalogDirectory(value);
    }

    public IDictionary<string, Catalog> GetCatalogs()
    {
        return GetTarget().GetCatalogs();
    }

    public void SetCatalogs(IDictionary<string, Catalog> value)
    {
        GetTarget().SetCatalogs(value);
    }

    /// <summary>
    /// From here on, values are stored in this proxy's fields instead of on the target, apart from
    /// GetCacheLimit and IsAuthorized.
    /// </summary>
    public IDocumentLoader GetDocumentLoader()
    {
        return _documentLoader;
    }

    public void SetDocumentLoader(IDocumentLoader value)
    {
        _documentLoader = value;
    }

    public ICatalogLoader GetDescriptorReader()
    {
        return _descriptorReader;
    }

    public void SetDescriptorReader(ICatalogLoader value)
    {
        _descriptorReader = value;
    }

    public ResourceProvider GetResourceProvider()
    {
        return _resources;
    }

    /// <summary>
    /// Derived on each call from the target's application configuration, so it follows any later
    /// SetAppConfiguration.
    /// </summary>
    public int GetCacheLimit()
    {
        return GetAppConfiguration().GetPageCacheSize();
    }

    public ControlFactory GetControlFactory()
    {
        return _controlFactory;
    }

    public void SetControlFactory(ControlFactory value)
    {
        _controlFactory = value;
    }

    public IStringResolver GetResolver()
    {
        return _resolver;
    }

    public void SetResolver(IStringResolver value)
    {
        _resolver = value;
    }

    public string[] GetUserLanguages()
    {
        return _userLanguages;
    }

    public void SetUserLanguages(string[] value)
    {
        _userLanguages = value;
    }

    public IFilterSet GetFilter()
    {
        return _filter;
    }

    public void SetFilter(IFilterSet value)
    {
        _filter = value;
    }

    public bool GetEnabled()
    {
        return _enabled;
    }

    public void SetEnabled(bool value)
    {
        _enabled = value;
    }

    public int GetRetryCount()
    {
        return _retries;
    }

    void IProjectSettings.SetRetries(int value)
    {
        _retries = value;
    }

    internal int GetRetries()
    {
        return _retries;
    }

    internal void SetRetries(int value)
    {
        _retries = value;
    }

    internal int GetThrottleSeconds()
    {
        return _throttleSeconds;
    }

    internal void SetThrottleSeconds(int value)
    {
        _throttleSeconds = value;
    }

    /// <summary>
    /// Needs both a target (for the router) and a user name; the result is whatever the router
    /// table reports for containing that name.
    /// </summary>
    internal bool IsAuthorized()
    {
        return GetRouter().Contains(GetUserName());
    }

    internal string GetUserName()
    {
        return _userName;
    }

    internal void SetUserName(string value)
    {
        _userName = value;
    }

    internal long GetInactivityTimeoutTicks()
    {
        return _inactivityTimeoutTicks;
    }

    internal void SetInactivityTimeoutTicks(long value)
    {
        _inactivityTimeoutTicks = value;
    }

    internal long GetLastActivityTicks()
    {
        return _lastActivityTicks;
    }

    internal void SetLastActivityTicks(long value)
    {
        _lastActivityTicks = value;
    }

    internal bool GetIsLocked()
    {
        return _isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        _isLocked = value;
    }

    /// <summary>
    /// Walks the requested languages in order and returns the first that can be matched. For each
    /// it tries an exact match, then its part before the dash, then any supported entry whose own
    /// part before the dash is equal; if nothing matches, currentLang is returned. Example:
    /// requested ["fr-ca"] with supported {"fr","en-us"} gives "fr" by the second test, and
    /// requested ["en-gb"] with supported {"en-us"} gives "en-us" by the third. Matching is
    /// case-sensitive.
    /// </summary>
    internal static string ResolveLanguage(string currentLang, HashSet<string> supportedCatalogLanguages, string[] messageCatalogLanguages)
    {
        string language = currentLang;
        foreach (string lang in messageCatalogLanguages)
        {
            if (supportedCatalogLanguages.Contains(lang))
            {
                language = lang;
                break;
            }
            else
            {
                string partialLang = LanguageWithoutCountry(lang);
                if(!String.IsNullOrEmpty(partialLang))
                {
                    if (supportedCatalogLanguages.Contains(partialLang))
                    {
                        language = partialLang;
                        break;
                    }
                    else
                    {
                        // When several supported entries share the same part before the dash,
                        // which one is returned depends on HashSet enumeration order, which is
                        // unspecified.
                        bool found = false;
                        foreach (string currentSupportedLang in supportedCatalogLanguages)
                        {
                            string partialCurrentSupportedLang = LanguageWithoutCountry(currentSupportedLang);
                            if (partialLang == partialCurrentSupportedLang)
                            {
                                language = currentSupportedLang;
                                found = true;
                                break;
                            }                                
                        }
                        // Leaves the outer loop as well, so an earlier requested language always
                        // wins over later ones.
                        if(found)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return language;
    }

    /// <summary>
    /// Returns the text before the first '-': "pt-br" gives "pt", "de" gives "de", and null or
    /// empty gives an empty string, which ResolveLanguage then skips.
    /// </summary>
    private static string LanguageWithoutCountry(string lang )
    {
        string partialLang = string.Empty;
        if (!string.IsNullOrEmpty(lang))
        {
            partialLang = lang.Split(new char[] { '-' })[0];
        }
        return partialLang;
    }

    internal Catalog GetCatalog()
    {
        // A null user language list becomes an empty array, so the resolver falls straight back to
        // the default tag passed as its first argument.
        string language = ResolveLanguage(ResourceStringTable.GetString(-386573164), GetSupportedLanguages(), GetCatalogLanguages(GetUserLanguages()));
        Catalog catalog = null;

        // Only the first request for a language builds a Catalog; later calls reuse the cached
        // entry.
        if (!GetCatalogs().TryGetValue(language, out catalog))
        {
            // The CultureInfo constructor throws for a tag the runtime does not accept. The nested
            // fallbacks try the part before the dash and then the default tag, so only an
            // exception from that last attempt escapes.
            CultureInfo cultureInfo = null;
            try
            {
                cultureInfo = new CultureInfo(language);
            }
            catch (Exception e1)
            {
                try
                {
                    string partialLang = LanguageWithoutCountry(language);
                    Log.Error(ResourceStringTable.GetString(-386573155) + partialLang, e1);
                    cultureInfo = new CultureInfo(partialLang);
                }
                catch(Exception e2)
                {
                    // fall back to default language
                    Log.Error(ResourceStringTable.GetString(-386573145), e2);
                    cultureInfo = new CultureInfo(ResourceStringTable.GetString(-386573164));
                }
            }
            catalog = new Catalog(ResourceStringTable.GetString(-386573061), GetCatalogDirectory(), cultureInfo);
            // The key stays the resolved language even when the culture fell back, so the fallback
            // and its log entries happen once per language.
            GetCatalogs().Add(language, catalog);
        }
        return catalog;
    }

    /// <summary>
    /// Converts Accept-Language style entries to lowercase tags by dropping everything from the
    /// first ';': "en-US;q=0.8" becomes "en-us". The output keeps the input's length and order.
    /// </summary>
    private string[] GetCatalogLanguages(string[] userLanguages)
    {
        if (userLanguages == null)
        {
            return new string[0];
        }
        string[] catalogs = new string[userLanguages.Length];
        int cIndex = 0;
        foreach(string lang in userLanguages)
        {
            string[] parts = lang.Split(new char[] { ';' });
            catalogs[cIndex] = parts[0].ToLowerInvariant();
            ++cIndex;
        }
        return catalogs;
    }
}
