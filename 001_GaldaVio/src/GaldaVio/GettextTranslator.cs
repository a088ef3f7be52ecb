using System;
using System.Collections.Generic;
using log4net;
using NGettext;

internal sealed class GettextTranslator : ISessionContext
{
    private AppConfiguration _appConfiguration;

    private PairLookup _pairLookup;

    private IDictionary<String, IRecordProperties> _recordSets;

    private IConfigurationStore _configuration;

    private String _contentRootPath;

    private Exception _exception;

    private RouteTable _router;

    private FileSyncJob _syncJob;

    private String _catalogDirectory;

    private HashSet<String> _supportedLanguages;

    private IDictionary<String, Catalog> _catalogs = new Dictionary<String, Catalog>();

    public AppConfiguration GetAppConfiguration()
    {
        return this._appConfiguration;
    }

    public void SetAppConfiguration(AppConfiguration value)
    {
        this._appConfiguration = value;
    }

    public PairLookup GetPairLookup()
    {
        return this._pairLookup;
    }

    public void SetPairLookup(PairLookup value)
    {
        this._pairLookup = value;
    }

    public IDictionary<String, IRecordProperties> GetRecordSets()
    {
        return this._recordSets;
    }

    public void SetRecordSets(IDictionary<String, IRecordProperties> value)
    {
        this._recordSets = value;
    }

    public IConfigurationStore GetConfiguration()
    {
        return this._configuration;
    }

    public void SetConfiguration(IConfigurationStore value)
    {
        this._configuration = value;
    }

    public String GetRootPath()
    {
        return this._contentRootPath;
    }

    public void SetRootPath(String value)
    {
        this._contentRootPath = value;
    }

    public Exception GetLastError()
    {
        return this._exception;
    }

    public void SetLastError(Exception value)
    {
        this._exception = value;
    }

    public RouteTable GetRouter()
    {
        return this._router;
    }

    public void SetRouter(RouteTable value)
    {
        this._router = value;
    }

    public FileSyncJob GetSyncJob()
    {
        return this._syncJob;
    }

    public void SetSyncJob(FileSyncJob value)
    {
        this._syncJob = value;
    }

    public String GetCatalogDirectory()
    {
        return this._catalogDirectory;
    }

    public void SetCatalogDirectory(String value)
    {
        this._catalogDirectory = value;
    }

    public HashSet<String> GetSupportedLanguages()
    {
        return this._supportedLanguages;
    }

    public void SetSupportedLanguages(HashSet<String> value)
    {
        this._supportedLanguages = value;
    }

    public IDictionary<String, Catalog> GetCatalogs()
    {
        return this._catalogs;
    }

    public void SetCatalogs(IDictionary<String, Catalog> value)
    {
        this._catalogs = value;
    }
}
