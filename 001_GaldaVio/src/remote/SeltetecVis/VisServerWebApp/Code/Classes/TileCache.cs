/*
 * Keeps loaded page documents in memory, reading each from its folder under the base path on first
 * use and reusing it on later requests. OpenPage and ShowPage turn a page name, mode and size into
 * a key and pass it to TryAddEntry. TryAddEntry finds the key in the cache, or reads, sizes and
 * wires up a new document, and then makes it the current one. Document events are re-raised
 * through the cache's own handler lists. Navigation, back and timeout events move between pages,
 * with a history stack recording where to return. The entry list is kept in least-recently-used
 * order and trimmed from its front.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using log4net;

// Zwischenspeicher der geladenen Seitendokumente
internal sealed class TileCache : LifecycleNode, IStatusNotifier
{
    private static readonly ILog log = LogManager.GetLogger(typeof(TileCache));

    // mögliche Dateinamen der Seitendokumente
    private static readonly string[] templateFileNames = new string[]
    {
        ResourceStringTable.GetString(-386567943), ResourceStringTable.GetString(-386568173), ResourceStringTable.GetString(-386568179),
        ResourceStringTable.GetString(-386568153), ResourceStringTable.GetString(-386568127), ResourceStringTable.GetString(-386568069),
        ResourceStringTable.GetString(-386567787), ResourceStringTable.GetString(-386567793), ResourceStringTable.GetString(-386567767)
    };

    /// <summary>
    /// The lock is static, so TryAddEntry serializes cache lookups and loads across all TileCache
    /// instances, not only within one.
    /// </summary>
    private static object cacheLock = new object();

    private RenderOptions screen;
    private ILifecycleGate gate;
    /// <summary>
    /// currentEntry is the document made current by the latest successful TryAddEntry. baseEntry
    /// changes only on non-temporary adds and in ShowPage, and ShiftRange can reopen its page in
    /// another orientation.
    /// </summary>
    private DomDocument currentEntry;
    private DomDocument baseEntry;
    /// <summary>
    /// Holds the page links read by LoadPageLinks, minus those the user's permissions hide. It
    /// stays null until a link file has been read.
    /// </summary>
    private IList<SessionDescriptor> descriptors;

    /// <summary>
    /// Each handler list starts with an empty delegate, so the Raise methods can invoke it without
    /// a null check, even after every added subscriber has been removed.
    /// </summary>
    private EventHandler changedHandlers = (sender, e) => { };
    private EventHandler loadedHandlers = (sender, e) => { };
    private EventHandler updatedHandlers = (sender, e) => { };
    private EventHandler createdHandlers = (sender, e) => { };

    private IList<DomDocument> entries = new List<DomDocument>();
    private string basePath = string.Empty;
    /// <summary>
    /// Page names are pushed here before navigation. The back handler pops from it and the timeout
    /// handler clears it.
    /// </summary>
    private StringHistory history = new StringHistory();

    internal TileCache(string basePath, RenderOptions screen, ILifecycleGate lifecycleGate)
    {
        this.basePath = basePath;
        SetScreen(screen);
        gate = lifecycleGate;
    }

    internal IList<DomDocument> GetEntries()
    {
        return entries;
    }

    internal DomDocument GetCurrentEntry()
    {
        return currentEntry;
    }

    internal RenderOptions GetScreen()
    {
        return screen;
    }

    internal void SetScreen(RenderOptions screen)
    {
        this.screen = screen;
    }

    /// <summary>
    /// Returns null when the owner is not a ProxyContext.
    /// </summary>
    internal ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    public void AddChanged(EventHandler handler)
    {
        changedHandlers += handler;
    }

    public void RemoveChanged(EventHandler handler)
    {
        changedHandlers -= handler;
    }

    public void AddLoaded(EventHandler handler)
    {
        loadedHandlers += handler;
    }

    public void RemoveLoaded(EventHandler handler)
    {
        loadedHandlers -= handler;
    }

    public void AddUpdated(EventHandler handler)
    {
        updatedHandlers += handler;
    }

    public void RemoveUpdated(EventHandler handler)
    {
        updatedHandlers -= handler;
    }

    public void AddCreated(EventHandler handler)
    {
        createdHandlers += handler;
    }

    public void RemoveCreated(EventHandler handler)
    {
        createdHandlers -= handler;
    }

    // sucht oder lädt das Dokument zum angegebenen Schlüssel und macht es zum aktuellen
    internal bool TryAddEntry(string key, int mode, bool temporary)
    {
        DomDocument document;
        bool added = false;
        lock (cacheLock)
        {
            log.Debug(ResourceStringTable.GetString(-386567743));
            // On a hit, the existing document is kept and, in the else branch, moved to the end of
            // the list, so the front of the list holds the least recently used entry.
            document = entries.FirstOrDefault(it => it.GetPageKey() == key);
            if (document == null)
            {
                document = ReadDocument(key);
                if (document != null)
                {
                    // Trimming runs before the new document is added, so it cannot evict the
                    // document being loaded.
                    TrimEntries();
                    document.SetPageKey(key);
                    document.mode = mode;
                    // A key with a size prefix, such as 1024x768_Main when the pattern accepts
                    // 1024x768, gives width 1024, height 768 and page name Main. Any other key
                    // gets zero size and is used whole as the page name, which later makes
                    // ShiftRange do nothing.
                    if (key.IndexOf('_') > 0 && System.Text.RegularExpressions.Regex.IsMatch(key.Substring(0, key.IndexOf('_')), ResourceStringTable.GetString(-386580808)))
                    {
                        document.width = Convert.ToInt32(key.Substring(0, key.IndexOf('x')), CultureInfo.InvariantCulture);
                        document.height = Convert.ToInt32(key.Substring(key.IndexOf('x') + 1, key.IndexOf('_') - key.IndexOf('x') - 1), CultureInfo.InvariantCulture);
                        document.pageName = key.Substring(key.IndexOf('_') + 1);
                    }
                    else
                    {
                        document.width = 0;
                        document.height = 0;
                        document.pageName = key;
                    }
                    entries.Add(document);
                    document.AddChangeListener(RaiseChanged);
                    document.AddStateChanged(RaiseLoaded);
                    document.AddLayoutChanged(RaiseUpdated);
                    document.AddNavigateRequested(HandleNavigateRequested);
                    document.AddScriptRequested(CollectPageKeys);
                    // A back request pops the last page name and reopens it through ShowPage with
                    // the current mode and size. An empty history ignores the request.
                    document.AddBackRequested((sender, args) =>
                    {
                        if (!(sender is DomDocument))
                        {
                            return;
                        }
                        if (!history.IsEmpty())
                        {
                            ShowPage(history.Pop(), currentEntry.mode, currentEntry.width, currentEntry.height);
                        }
                    });
                    // On timeout, the user's start page from the router is used, falling back to
                    // the configured start page. History is cleared and the page shown only when
                    // it is not already current.
                    document.AddTimeoutElapsed((sender, args) =>
                    {
                        if (!(sender is DomDocument))
                        {
                            return;
                        }
                        string startPage = GetProxyContext().GetRouter().GetStartPage(GetProxyContext().GetUserName());
                        if (string.IsNullOrEmpty(startPage))
                        {
                            startPage = GetProxyContext().GetAppConfiguration().GetStartPage();
                        }
                        if (currentEntry.pageName != startPage)
                        {
                            history.Clear();
                            ShowPage(startPage, currentEntry.mode, currentEntry.width, currentEntry.height);
                        }
                    });
                    // Created subscribers are notified before the document is added, brought live
                    // and loaded.
                    createdHandlers(this, new ItemChangedEventArgs(document));
                    document.Add();
                    document.GoLive();
                    // Mode 1 runs the PrefixRewriter pass before the SizeScaler pass. Every new
                    // document gets the SizeScaler pass, with the screen options and its parsed
                    // size.
                    if (mode == 1)
                    {
                        document.LoadDocument(new PrefixRewriter(document));
                    }
                    document.LoadDocument(new SizeScaler(GetScreen(), mode, document.width, document.height));
                }
            }
            else
            {
                entries.Remove(document);
                entries.Add(document);
            }
            // A document that could not be read leaves currentEntry and baseEntry unchanged and
            // returns false. Temporary adds update only currentEntry.
            if (document != null)
            {
                currentEntry = document;
                if (!temporary)
                {
                    baseEntry = document;
                }
                added = true;
            }
            log.Debug(ResourceStringTable.GetString(-386567712));
        }
        return added;
    }

    // lädt das Dokument aus dem Arbeitsverzeichnis
    private DomDocument ReadDocument(string key)
    {
        DomDocument document = null;
        // Without a gate, or when TryLock fails, no file is read and ConfigException 22 is thrown.
        // Otherwise the gate is released in finally, even if loading throws.
        if (gate != null && gate.TryLock())
        {
            try
            {
                string path;
                string folder = Path.Combine(basePath, ResourceStringTable.GetString(-386567907));
                foreach (string fileName in templateFileNames)
                {
                    path = Path.Combine(Path.Combine(folder, key), fileName);
                    // The folder check keeps a key with relative parts from resolving outside the
                    // page folder. If no candidate file exists, null is returned.
                    if (IsInsideFolder(folder, path) && File.Exists(path))
                    {
                        document = owner.GetDocumentLoader().LoadFromPath(path);
                        break;
                    }
                }
            }
            finally
            {
                gate.Unlock();
            }
        }
        else
        {
            throw new ConfigException(22, false, Array.Empty<string>());
        }
        return document;
    }

    // prüft, ob der Pfad innerhalb des angegebenen Verzeichnisses liegt
    private static bool IsInsideFolder(string folder, string path)
    {
        // Appending the separator makes a sibling such as pages2 fail the prefix test against
        // pages. For folder C:\data\pages and key ..\other, the full path starts with
        // C:\data\other and is rejected; the comparison ignores case.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Works like OpenPage, but the resulting current document also becomes baseEntry. Returns the
    /// mode actually used.
    /// </summary>
    internal int ShowPage(string name, int mode, int width, int height)
    {
        int result = OpenPage(name, mode, width, height);
        if (GetCurrentEntry() != null)
        {
            baseEntry = GetCurrentEntry();
        }
        return result;
    }

    internal int OpenPage(string name, int mode, int width, int height)
    {
        string key;
        int lower, upper;
        // from and to are the width and height reordered by mode before the lookup. Mode 2 puts
        // the larger value first and mode 1 the smaller, so mode 1 with 1024 by 768 looks up from
        // 768 to 1024; mode 0 keeps them as given.
        int from = width;
        int to = height;
        if (mode == 2)
        {
            if (width < height)
            {
                from = height;
                to = width;
            }
        }
        else if (mode == 1 && height < width)
        {
            from = height;
            to = width;
        }
        bool ascending;
        string requestedKey;
        KeyValuePair<int, int> pair = PairLookup.FindNearestPair(name, from, to);
        // lower and upper sort the returned pair. Mode 0 overrides them and builds its key from
        // the pair in its own order, mode 1 puts the lower number first, and any other mode puts
        // the upper number first.
        lower = pair.Key > pair.Value ? pair.Value : pair.Key;
        upper = pair.Key > pair.Value ? pair.Key : pair.Value;
        ascending = true;
        if (mode == 0)
        {
            lower = pair.Key;
            upper = pair.Value;
            key = string.Concat(new object[] { pair.Key, ResourceStringTable.GetString(-386567926), pair.Value, ResourceStringTable.GetString(-386573846), name });
        }
        else if (mode == 1)
        {
            key = string.Concat(new object[] { lower, ResourceStringTable.GetString(-386567926), upper, ResourceStringTable.GetString(-386573846), name });
        }
        else
        {
            ascending = false;
            key = string.Concat(new object[] { upper, ResourceStringTable.GetString(-386567926), lower, ResourceStringTable.GetString(-386573846), name });
        }
        requestedKey = key;
        // If the first key cannot be loaded, the opposite orientation is tried, switching to mode
        // 2 after an ascending key (mode 0 or 1) or to mode 1 after a descending one. If that also
        // fails, the exception reports the first key.
        if (!TryAddEntry(key, mode, true))
        {
            if (ascending)
            {
                mode = 2;
                key = string.Concat(new object[] { upper, ResourceStringTable.GetString(-386567926), lower, ResourceStringTable.GetString(-386573846), name });
            }
            else
            {
                mode = 1;
                key = string.Concat(new object[] { lower, ResourceStringTable.GetString(-386567926), upper, ResourceStringTable.GetString(-386573846), name });
            }
            if (!TryAddEntry(key, mode, true))
            {
                throw new ConfigException(28, false, new string[] { requestedKey });
            }
        }
        // Returns the mode of the key that loaded, which can differ from the requested one.
        return mode;
    }

    internal void ShiftRange(int mode, bool useBase)
    {
        // Acts only when the requested mode differs from the current one and the current key
        // carried a size, and currentEntry must be set. With useBase, the base page is reopened
        // through OpenPage with its height and width swapped. Otherwise the current key is rebuilt
        // with height before width and loaded directly; a failed load is ignored and leaves the
        // current document in place.
        if (mode != currentEntry.mode && currentEntry.width > 0 && currentEntry.height > 0)
        {
            if (useBase)
            {
                OpenPage(baseEntry.pageName, mode, baseEntry.height, baseEntry.width);
                return;
            }
            string key = string.Concat(new object[] { currentEntry.height, ResourceStringTable.GetString(-386567926), currentEntry.width, ResourceStringTable.GetString(-386573846), currentEntry.pageName });
            TryAddEntry(key, mode, true);
        }
    }

    internal void ShiftRangeIfChanged(int mode, bool useBase)
    {
        // Mode 0 never triggers a shift.
        if (mode != 0)
        {
            ShiftRange(mode, useBase);
        }
    }

    // entfernt das älteste Dokument, sobald die Obergrenze überschritten ist
    private void TrimEntries()
    {
        // Removes at most one document, the one at the front, when the count exceeds the owner's
        // limit. Its method listeners are detached before it is removed and disposed.
        if (entries.Count > owner.GetCacheLimit())
        {
            DomDocument oldest = entries[0];
            oldest.RemoveChangeListener(RaiseChanged);
            oldest.RemoveStateChanged(RaiseLoaded);
            oldest.RemoveLayoutChanged(RaiseUpdated);
            oldest.RemoveScriptRequested(CollectPageKeys);
            oldest.RemoveNavigateRequested(HandleNavigateRequested);
            entries.RemoveAt(0);
            oldest.Remove();
            oldest.Dispose();
        }
    }

    /// <summary>
    /// The Raise methods re-raise a document event with the cache as sender, keeping the original
    /// event arguments.
    /// </summary>
    internal void RaiseChanged(object sender, EventArgs e)
    {
        changedHandlers(this, e);
    }

    internal void RaiseLoaded(object sender, EventArgs e)
    {
        loadedHandlers(this, e);
    }

    internal void RaiseUpdated(object sender, EventArgs e)
    {
        updatedHandlers(this, e);
    }

    internal void CollectPageKeys(object sender, EventArgs e)
    {
        if (!(sender is DomDocument) || !(e is RequestContext))
        {
            return;
        }
        DomDocument document;
        int index;
        RequestContext request = e as RequestContext;
        // The target key comes from the first context entry when it is a ChoiceSetting holding the
        // lookup item. A cached document is used if present; otherwise one is read from disk for
        // this request only.
        if (request.GetContext().GetCount() > 0)
        {
            ChoiceSetting setting = request.GetContext()[0] as ChoiceSetting;
            if (setting != null && setting.ContainsItem(ResourceStringTable.GetString(-386567886)))
            {
                string targetKey = setting.FindItem(ResourceStringTable.GetString(-386567886)).GetStringValue();
                document = entries.FirstOrDefault(it => it.GetPageKey() == targetKey);
                if (document == null)
                {
                    document = ReadDocument(targetKey);
                }
                if (document != null)
                {
                    // Keys of every ControlBase child are gathered in child order and handed back
                    // through the request.
                    List<TimedKey> keys = new List<TimedKey>();
                    for (index = 0; index < document.GetChildCount(); index++)
                    {
                        ElementNode node = document.GetChildAt(index);
                        if (node is ControlBase)
                        {
                            keys.AddRange((node as ControlBase).GetKeys());
                        }
                    }
                    request.SetItems(keys);
                    // A document read only for this lookup is not in the cache and is disposed
                    // here. A cached one stays live.
                    if (!entries.Contains(document))
                    {
                        document.Dispose();
                    }
                }
            }
        }
    }

    internal void HandleNavigateRequested(object sender, EventArgs e)
    {
        if (!(sender is DomDocument) || !(e is ContextEventArgs))
        {
            return;
        }
        ContextEventArgs args = e as ContextEventArgs;
        if (args.GetContext().GetCount() > 0)
        {
            ChoiceSetting setting = args.GetContext()[0] as ChoiceSetting;
            if (setting != null)
            {
                // The current page name is pushed first, so a back request returns to it. The
                // target keeps the current mode and is added non-temporarily, so it also becomes
                // baseEntry.
                string key = setting.FindItem(ResourceStringTable.GetString(-386567886)).GetStringValue();
                if (key != null)
                {
                    history.Push(currentEntry.pageName);
                    TryAddEntry(key, currentEntry.mode, false);
                }
            }
        }
    }

    public void NotifyStatusChanged(object sender, EntryEventArgs e)
    {
        // Timed identifier entries reload the page links. For an authorized user, they then jump
        // to the page of the first descriptor with the same key pair that names a page. All other
        // entries are forwarded to every cached document.
        if (e.GetEntry() is TimedIdentifier)
        {
            LoadPageLinks();
            if (GetProxyContext().IsAuthorized() && descriptors != null)
            {
                foreach (SessionDescriptor descriptor in descriptors)
                {
                    if (descriptor.GetKey().IsSamePair(e.GetEntry().GetKey()))
                    {
                        string target = descriptor.GetPage();
                        if (target != null)
                        {
                            // The current page is recorded for back navigation, and ShowPage keeps
                            // the current mode and size.
                            history.Push(currentEntry.pageName);
                            ShowPage(target, currentEntry.mode, currentEntry.width, currentEntry.height);
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (DomDocument document in entries)
            {
                document.OnNotified(sender, e);
            }
        }
    }

    public void FlushUpdates(bool force)
    {
        // The loop runs over a copy, so changes to entries made during a flush do not invalidate
        // the enumeration.
        foreach (DomDocument document in new List<DomDocument>(entries))
        {
            document.FlushUpdates(force);
        }
    }

    internal DomDocument ResetCurrentEntry()
    {
        // Every cached document is detached, removed and disposed. The current key is then
        // reloaded from disk with its mode as a temporary add, so baseEntry is not reassigned. The
        // returned value is the fresh document when the reload succeeds.
        foreach (DomDocument document in entries)
        {
            document.RemoveChangeListener(RaiseChanged);
            document.RemoveStateChanged(RaiseLoaded);
            document.RemoveLayoutChanged(RaiseUpdated);
            document.RemoveScriptRequested(CollectPageKeys);
            document.RemoveNavigateRequested(HandleNavigateRequested);
            document.Remove();
            document.Dispose();
        }
        entries.Clear();
        string key = currentEntry.GetPageKey();
        int mode = currentEntry.mode;
        TryAddEntry(key, mode, true);
        return currentEntry;
    }

    // lädt die Seitenverknüpfungen und entfernt die für den Benutzer gesperrten
    internal void LoadPageLinks()
    {
        SessionDescriptor hidden;
        string path = Path.Combine(basePath, ResourceStringTable.GetString(-386575299));
        // A missing link file leaves descriptors as they were, which is null if they were never
        // read.
        if (File.Exists(path))
        {
            descriptors = owner.GetDescriptorReader().ReadDescriptors(path);
            IDictionary<GuidPairKey, bool> permissions = GetProxyContext().GetRouter().GetPermissions(GetProxyContext().GetUserName());
            if (permissions != null)
            {
                // For each permission, only the first descriptor with the same key pair is
                // considered: true keeps it and false removes it. Permissions with no matching
                // descriptor change nothing, and a null permission map keeps every link.
                foreach (KeyValuePair<GuidPairKey, bool> permission in permissions)
                {
                    hidden = null;
                    foreach (SessionDescriptor descriptor in descriptors)
                    {
                        if (descriptor.GetKey().IsSamePair(permission.Key))
                        {
                            if (permission.Value)
                            {
                                break;
                            }
                            hidden = descriptor;
                            break;
                        }
                    }
                    if (hidden != null)
                    {
                        descriptors.Remove(hidden);
                    }
                }
            }
        }
    }
}
