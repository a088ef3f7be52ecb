using System;
using System.Collections.Generic;
using log4net;
using NGettext;

internal sealed class GettextTranslator : ISessionContext
{
    private AppConfiguration _systemData;

    private PairLookup _authManager;

    private IDictionary<String, IRecordProperties> _serversDic;

    private IConfigurationStore _serverMain;

    private String _contentRootPath;

    private Exception _exception;

    private RouteTable dataManage;

    private FileSyncJob _iaView;

    private String _projName;

    private HashSet<String> _projectsLibCheck;

    private IDictionary<String, Catalog> _localizerCatalogDic = new Dictionary<String, Catalog>();

    public AppConfiguration GetNavigator()
    {
        return this._systemData;
    }

    public void SetNavigator(AppConfiguration value)
    {
        this._systemData = value;
    }

    public PairLookup GetRenderer()
    {
        return this._authManager;
    }

    public void SetRenderer(PairLookup value)
    {
        this._authManager = value;
    }

    public IDictionary<String, IRecordProperties> GetRecordSets()
    {
        return this._serversDic;
    }

    public void SetRecordSets(IDictionary<String, IRecordProperties> value)
    {
        this._serversDic = value;
    }

    public IConfigurationStore GetConfiguration()
    {
        return this._serverMain;
    }

    public void SetConfiguration(IConfigurationStore value)
    {
        this._serverMain = value;
    }

    public String GetLocale()
    {
        return this._contentRootPath;
    }

    public void SetLocale(String value)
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
        return this.dataManage;
    }

    public void SetRouter(RouteTable value)
    {
        this.dataManage = value;
    }

    public FileSyncJob GetTemplates()
    {
        return this._iaView;
    }

    public void SetTemplates(FileSyncJob value)
    {
        this._iaView = value;
    }

    public String GetTheme()
    {
        return this._projName;
    }

    public void SetTheme(String value)
    {
        this._projName = value;
    }

    public HashSet<String> GetPermissions()
    {
        return this._projectsLibCheck;
    }

    public void SetPermissions(HashSet<String> value)
    {
        this._projectsLibCheck = value;
    }

    public IDictionary<String, Catalog> GetCatalogs()
    {
        return this._localizerCatalogDic;
    }

    public void SetCatalogs(IDictionary<String, Catalog> value)
    {
        this._localizerCatalogDic = value;
    }
}
