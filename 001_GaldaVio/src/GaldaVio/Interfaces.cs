/*
 * Declares the internal contracts (no access modifier, so visible only inside the assembly) that
 * link request handling, project and job storage, document loading, localisation and an element
 * tree. IDynamicResponder answers calls with ServerResponse objects. IConfigurationStore holds
 * IJobStore instances keyed by System.Guid. IJobStore hands out integer client ids that its
 * per-client calls take back. Several interfaces expose state as Get/Set method pairs and events
 * as Add/Remove handler methods instead of C# properties and events.
 */
using System;
using System.Collections.Generic;
using EsfUtils;
using Microsoft.Synchronization.Files;
using Newtonsoft.Json.Linq;

/// <summary>
/// Every handler but Enter and Leave returns a ServerResponse, and only Login receives a
/// RequestTracker and credentials. HandleClientInfo and Poll take string-to-string parameters,
/// while HandleEvent, Reload and Logout take string-to-object ones, so callers must build the
/// matching dictionary type.
/// </summary>
interface IDynamicResponder
{
    void Enter(ClientSession session);
    void Leave(ClientSession session);
    GaldaVio.Dom.Dynamic.ServerResponse Login(RequestTracker tracker,ClientSession session,string user,string password);
    GaldaVio.Dom.Dynamic.ServerResponse HandleClientInfo(ClientSession session,System.Collections.Generic.IDictionary<string,string> parameters);
    GaldaVio.Dom.Dynamic.ServerResponse HandleEvent(ClientSession session,System.Collections.Generic.IDictionary<string,object> parameters);
    GaldaVio.Dom.Dynamic.ServerResponse Poll(ClientSession session,System.Collections.Generic.IDictionary<string,string> parameters);
    GaldaVio.Dom.Dynamic.ServerResponse Reload(ClientSession session,System.Collections.Generic.IDictionary<string,object> parameters);
    GaldaVio.Dom.Dynamic.ServerResponse Logout(ClientSession session,System.Collections.Generic.IDictionary<string,object> parameters);
}

/// <summary>
/// Job stores are found and removed by System.Guid, the same type IJobStore.GetDomainId returns,
/// and GetProjectLock hands back an ILifecycleGate for a project name.
/// </summary>
interface IConfigurationStore
{
    void Start();
    void Stop();
    int Import(string source,string target);
    void SetLimit(int limit);
    System.Collections.Generic.IList<string> GetProjectPaths();
    int GetCount();
    bool Contains(IJobStore store);
    void Add(IJobStore store);
    IJobStore GetCurrent();
    bool IsEmpty();
    IJobStore FindById(System.Guid id);
    void RemoveById(System.Guid id);
    void Configure(GaldaVio.Model.JsonModel.ProcessConfiguration configuration);
    ILifecycleGate GetProjectLock(string name);
    System.Collections.Generic.IList<string> GetUserNames();
    string GetUserPassword(string userName);
}

interface IItemCursor<T0> : IValueHolder,IResettable
{
    /// <summary>
    /// Declared with new so that, through this interface, GetCurrent is typed as T0.
    /// </summary>
    new T0 GetCurrent();
}

/// <summary>
/// The bool from TryLock is the only signal of whether the gate was obtained, and Unlock takes no
/// token.
/// </summary>
interface ILifecycleGate
{
    bool TryLock();
    void Unlock();
}

/// <summary>
/// A DomDocument can be built either from a file path or from an already parsed XDocument.
/// </summary>
interface IDocumentLoader
{
    string GetFormatVersion();
    DomDocument LoadFromPath(string path);
    DomDocument LoadFromDocument(System.Xml.Linq.XDocument document);
}

interface IServiceLocator
{
    TextStyle GetTextStyle();
    ThemeOptions GetThemeOptions();
    ReportSettings GetReportSettings();
}

/// <summary>
/// OnNotified has the (object, EventArgs-derived) handler shape, so it fits a delegate for an
/// EntryEventArgs event. GetSubscriptions maps a Guid to a set of GuidPairKey values, the element
/// type IJobStore.Subscribe also takes.
/// </summary>
interface ISubscriptionRegistry
{
    void AddChangeListener(System.EventHandler handler);
    void RemoveChangeListener(System.EventHandler handler);
    void OnNotified(object sender,EntryEventArgs args);
    System.Collections.Generic.HashSet<System.Guid> GetActiveIds();
    System.Collections.Generic.IDictionary<System.Guid,System.Collections.Generic.HashSet<GuidPairKey>> GetSubscriptions();
}

interface IIterable
{
    IValueHolder GetIterator();
}

interface IStringResolver
{
    string Resolve(string text);
}

interface IContextFactory
{
    ProxyContext CreateView(ISessionContext context);
}

/// <summary>
/// GetEnumerator gives a typed IItemCursor&lt;T0&gt;, next to the untyped IValueHolder from
/// IIterable.GetIterator.
/// </summary>
interface IIterableCollection<T0> : IIterable
{
    new IItemCursor<T0> GetEnumerator();
}

/// <summary>
/// Each piece of state has a matching getter and setter, so any of it can be replaced after
/// construction. SetLastError stores an exception as a value instead of throwing it.
/// </summary>
interface ISessionContext
{
    AppConfiguration GetAppConfiguration();
    void SetAppConfiguration(AppConfiguration appConfiguration);
    PairLookup GetPairLookup();
    void SetPairLookup(PairLookup pairLookup);
    System.Collections.Generic.IDictionary<string,IRecordProperties> GetRecordSets();
    void SetRecordSets(System.Collections.Generic.IDictionary<string,IRecordProperties> recordSets);
    IConfigurationStore GetConfiguration();
    void SetConfiguration(IConfigurationStore configuration);
    string GetRootPath();
    void SetRootPath(string rootPath);
    System.Exception GetLastError();
    void SetLastError(System.Exception error);
    RouteTable GetRouter();
    void SetRouter(RouteTable router);
    FileSyncJob GetSyncJob();
    void SetSyncJob(FileSyncJob syncJob);
    string GetCatalogDirectory();
    void SetCatalogDirectory(string catalogDirectory);
    System.Collections.Generic.HashSet<string> GetSupportedLanguages();
    void SetSupportedLanguages(System.Collections.Generic.HashSet<string> supportedLanguages);
    System.Collections.Generic.IDictionary<string,NGettext.Catalog> GetCatalogs();
    void SetCatalogs(System.Collections.Generic.IDictionary<string,NGettext.Catalog> catalogs);
}

interface IDisplayOptions
{
    int GetId();
    void SetId(int id);
    int GetTimeoutSeconds();
    void SetTimeoutSeconds(int timeoutSeconds);
    string GetDisplayName();
    void SetDisplayName(string displayName);
}

/// <summary>
/// Children are addressed by int index. AddChild returns nothing, while RemoveChildAt reports its
/// outcome as a bool.
/// </summary>
interface IEventSource
{
    void AddChildAdded(System.EventHandler handler);
    void RemoveChildAdded(System.EventHandler handler);
    void AddChildRemoved(System.EventHandler handler);
    void RemoveChildRemoved(System.EventHandler handler);
    int GetChildCount();
    ElementNode GetChildAt(int index);
    void AddChild(ElementNode child);
    bool RemoveChildAt(int index);
}

/// <summary>
/// Account name and address have getters only here, while owner, created-by, updated-by, notes and
/// category can also be set.
/// </summary>
interface IRecordProperties
{
    string GetAccountName();
    string GetAddress();
    string GetOwner();
    void SetOwner(string owner);
    string GetCreatedBy();
    void SetCreatedBy(string createdBy);
    string GetUpdatedBy();
    void SetUpdatedBy(string updatedBy);
    string GetNotes();
    void SetNotes(string notes);
    string GetCategory();
    void SetCategory(string category);
    IStringResolver GetTranslator();
    ConfigurationPanel CreatePanel(IProjectSettings settings,string field,string value);
    ConfigurationPanel CreateChoicePanel(IProjectSettings settings,string field,string direction,string value);
    ChannelGroup FindGroup(string name);
    string FormatLabel(string text);
    string FormatKey(string text);
    string NormalizeName(string text);
    string EscapeValue(string text);
}

/// <summary>
/// ConnectClient returns an int client id that DisconnectClient, Subscribe, RequestArchive,
/// SendValue, GetMessages and GetErrors take back. Schedule, scene-object and archive properties
/// are read and written per Guid as string-to-object dictionaries. Global properties have no Guid,
/// and their setter takes an extra object target.
/// </summary>
interface IJobStore
{
    System.Guid GetDomainId();
    int GetClientCount();
    bool IsStarted();
    bool Start();
    void Close();
    int ConnectClient();
    void DisconnectClient(int clientId);
    void Subscribe(int clientId,System.Collections.Generic.HashSet<GuidPairKey> keys);
    void RequestArchive(int clientId,GuidPairKey key,int maxValues);
    void SendValue(int clientId,TimedValueItem item);
    void AddEntries(System.Collections.Generic.IList<TimedValueItem> entries);
    System.Collections.Generic.IDictionary<string,object> GetSchedule(System.Guid id);
    void SetSchedule(System.Guid id,System.Collections.Generic.IDictionary<string,object> properties);
    System.Collections.Generic.IDictionary<string,object> GetSceneObject(System.Guid id);
    void SetSceneObject(System.Guid id,System.Collections.Generic.IDictionary<string,object> properties);
    System.Collections.Generic.IDictionary<string,object> GetGlobalProperties();
    void SetGlobalProperties(object target,System.Collections.Generic.IDictionary<string,object> properties);
    System.Collections.Generic.IDictionary<string,object> GetArchiveProperties(System.Guid id);
    void SetArchiveProperties(System.Guid id,System.Collections.Generic.IDictionary<string,object> properties);
    System.Collections.Generic.IList<EntryEventArgs> GetMessages(int clientId);
    System.Collections.Generic.IList<System.Exception> GetErrors(int clientId);
}
