/*
 * Keeps two lookup tables. The first groups registrations by name, each a list of TimedKey whose
 * GuidPairKey holds a first and a second id. The second holds entries keyed by GuidPairKey, each
 * with a title, kind, source and named targets. Queries scan these tables to find whether a key or
 * project is registered and which name or entry owns a key, and to group keys by first id. When
 * registrations exist under a fixed default name, grouping and value matching use only that list.
 * AttachTo places the root model and range fields on a host node, and SendValue raises
 * ValueWritten once per registration.
 */
using System;
using System.Collections.Generic;

internal sealed class SubscriptionManager : IProjectController
{
    #region children pimitives
    private ConfigurationPanel _rootModel;
    private DataField _minimumField;
    private DataField _maximumField;
    #endregion children pimitives

    #region instance variables
    private bool _unknown;

    /// <summary>
    /// AddRegistration creates each name's list on first use and appends registrations exactly as
    /// given.
    /// </summary>
    internal Dictionary<string, IList<TimedKey>> RegistrationsByName = new Dictionary<string, IList<TimedKey>>();

    internal Dictionary<GuidPairKey, RegistrationEntry> EntriesByKey = new Dictionary<GuidPairKey, RegistrationEntry>();
    #endregion instance variables

    #region events
    /// <summary>
    /// Each event starts with an empty delegate, so the Raise methods can invoke it without a null
    /// check even when nobody has subscribed.
    /// </summary>
    private event EventHandler ValueWritten = delegate { };
    private event EventHandler StateChanged = delegate { };
    private event EventHandler LayoutChanged = delegate { };
    #endregion events

    #region Constructors
    internal SubscriptionManager()
    {
        // Minimum and maximum start as default DoubleValues. None of these three children belongs
        // to a node until AttachTo adds them.
        SetRootModel(new ConfigurationPanel(ResourceStringTable.GetString(-386579755)));
        SetMinimumField(new DataField(ResourceStringTable.GetString(-386566264), new DoubleValue()));
        SetMaximumField(new DataField(ResourceStringTable.GetString(-386566217), new DoubleValue()));
    }
    #endregion Constructors

    #region Child nodes Accessors / Fluent
    internal ConfigurationPanel GetRootModel()
    {
        return _rootModel;
    }
    private void SetRootModel(ConfigurationPanel value)
    {
        _rootModel = value;
    }

    internal DataField GetMinimumField()
    {
        return _minimumField;
    }
    private void SetMinimumField(DataField value)
    {
        _minimumField = value;
    }

    internal DataField GetMaximumField()
    {
        return _maximumField;
    }
    private void SetMaximumField(DataField value)
    {
        _maximumField = value;
    }

    internal bool IsUnknown()
    {
        return _unknown;
    }
    internal void SetUnknown(bool value)
    {
        _unknown = value;
    }

    internal double GetMinimum()
    {
        return GetMinimumField().GetDoubleValue();
    }
    internal void SetMinimum(double value)
    {
        GetMinimumField().SetDoubleValue(value);
    }

    internal double GetMaximum()
    {
        return GetMaximumField().GetDoubleValue();
    }
    internal void SetMaximum(double value)
    {
        GetMaximumField().SetDoubleValue(value);
    }
    #endregion Child nodes Accessors / Fluent

    #region Event subscription
    public void AddValueWritten(EventHandler handler)
    {
        ValueWritten += handler;
    }

    public void RemoveValueWritten(EventHandler handler)
    {
        ValueWritten -= handler;
    }

    public void AddStateChanged(EventHandler handler)
    {
        StateChanged += handler;
    }

    public void RemoveStateChanged(EventHandler handler)
    {
        StateChanged -= handler;
    }

    public void AddLayoutChanged(EventHandler handler)
    {
        LayoutChanged += handler;
    }

    public void RemoveLayoutChanged(EventHandler handler)
    {
        LayoutChanged -= handler;
    }
    #endregion Event subscription

    public void SetSettings(IProjectSettings settings)
    {
        GetRootModel().SetSettings(settings);
    }

    /// <summary>
    /// Adds the root model and both range fields as items of the given node. Calling it for two
    /// nodes adds the same objects to both.
    /// </summary>
    internal void AttachTo(LifecycleNode node)
    {
        node.AddItem(GetRootModel());
        node.AddItem(GetMinimumField());
        node.AddItem(GetMaximumField());
    }

    /// <summary>
    /// Scans every list linearly and matches with IsSamePair rather than Equals.
    /// </summary>
    public bool IsSubscribedTo(GuidPairKey key)
    {
        foreach (KeyValuePair<string, IList<TimedKey>> pair in RegistrationsByName)
        {
            foreach (TimedKey registration in pair.Value)
            {
                if (registration.GetKey().IsSamePair(key))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null, not an empty list, for an unknown name. The list returned is the stored one,
    /// so adding to it changes this manager's data.
    /// </summary>
    public IList<TimedKey> GetRegistrations(string name)
    {
        IList<TimedKey> registrations = null;
        RegistrationsByName.TryGetValue(name, out registrations);
        return registrations;
    }

    /// <summary>
    /// Builds a new list on each call. A registration stored under two names appears twice.
    /// </summary>
    public IList<TimedKey> GetAllRegistrations()
    {
        List<TimedKey> all = new List<TimedKey>();
        foreach (string name in RegistrationsByName.Keys)
        {
            IList<TimedKey> registrations = null;
            RegistrationsByName.TryGetValue(name, out registrations);
            if (registrations != null)
            {
                all.AddRange(registrations);
            }
        }
        return all;
    }

    /// <summary>
    /// The loop does not stop at a match, so when a key is registered under several names, the last
    /// name in dictionary enumeration order wins. Returns null when nothing matches.
    /// </summary>
    public string GetDataPointName(GuidPairKey key)
    {
        string name = null;
        foreach (KeyValuePair<string, IList<TimedKey>> pair in RegistrationsByName)
        {
            foreach (TimedKey registration in pair.Value)
            {
                if (registration.GetKey().IsSamePair(key))
                {
                    name = pair.Key;
                }
            }
        }
        return name;
    }

    /// <summary>
    /// Uses the same fixed default name as HasProject and CollectSubscriptions.
    /// </summary>
    public bool HasDefaultRegistrations()
    {
        return HasRegistrations(ResourceStringTable.GetString(-386589478));
    }

    public bool HasRegistrations(string name)
    {
        bool result = false;
        IList<TimedKey> registrations = GetRegistrations(name);
        if (registrations != null && registrations.Count > 0)
        {
            result = true;
        }
        return result;
    }

    public bool HasProject(Guid projectId)
    {
        return HasProjectItem(projectId, ResourceStringTable.GetString(-386589478));
    }

    /// <summary>
    /// Compares each registration's second id with projectId. For example, a key (A, P) matches
    /// projectId P but not A.
    /// </summary>
    public bool HasProjectItem(Guid projectId, string name)
    {
        bool result = false;
        IList<TimedKey> registrations = GetRegistrations(name);
        if (registrations != null && registrations.Count > 0)
        {
            foreach (TimedKey registration in registrations)
            {
                if (registration.GetKey().GetSecondId().Equals(projectId))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The same registration can be added more than once and is then stored twice.
    /// </summary>
    public void AddRegistration(string name, TimedKey registration)
    {
        IList<TimedKey> registrations;
        if (!RegistrationsByName.TryGetValue(name, out registrations))
        {
            registrations = new List<TimedKey>();
            RegistrationsByName[name] = registrations;
        }
        registrations.Add(registration);
    }

    /// <summary>
    /// Replaces any existing entry for the key, so that entry's previous targets are discarded.
    /// </summary>
    public void UpdateDataPoint(GuidPairKey key, string title, string kind, string source)
    {
        EntriesByKey[key] = new RegistrationEntry(title, kind, source);
    }

    /// <summary>
    /// Does nothing when the key has no entry yet, so UpdateDataPoint has to be called for it
    /// first.
    /// </summary>
    public void LinkDataPoints(GuidPairKey key, string name, GuidPairKey target)
    {
        RegistrationEntry entry;
        if (EntriesByKey.TryGetValue(key, out entry))
        {
            entry.SetTarget(name, target);
        }
    }

    /// <summary>
    /// Returns the first entry in dictionary enumeration order whose targets contain the key under
    /// default equality, or null when none does.
    /// </summary>
    public GuidPairKey FindOwnerOf(GuidPairKey target)
    {
        GuidPairKey owner = null;
        foreach (KeyValuePair<GuidPairKey, RegistrationEntry> pair in EntriesByKey)
        {
            if (pair.Value.ContainsTarget(target))
            {
                owner = pair.Key;
                break;
            }
        }
        return owner;
    }

    public string GetEntryName(GuidPairKey key)
    {
        string name = null;
        RegistrationEntry entry;
        if (EntriesByKey.TryGetValue(key, out entry))
        {
            name = entry.GetTitle();
        }
        return name;
    }

    public string GetEntryCategory(GuidPairKey key)
    {
        string category = null;
        RegistrationEntry entry;
        if (EntriesByKey.TryGetValue(key, out entry))
        {
            category = entry.GetKind();
        }
        return category;
    }

    /// <summary>
    /// Collects the first ids from every registration under every name. The set drops repeats and
    /// keeps whatever it already held.
    /// </summary>
    public void CollectActiveIds(HashSet<Guid> projects)
    {
        foreach (KeyValuePair<string, IList<TimedKey>> pair in RegistrationsByName)
        {
            foreach (TimedKey registration in pair.Value)
            {
                projects.Add(registration.GetKey().GetFirstId());
            }
        }
    }

    /// <summary>
    /// For example, with default registrations [(A,x)] and another name holding [(B,y)], only A →
    /// {(A,x)} is added. Without any default registrations, both A and B get an entry.
    /// </summary>
    public void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> links)
    {
        if (HasDefaultRegistrations())
        {
            GroupByKey(links, ResourceStringTable.GetString(-386589478));
            return;
        }
        GroupAllByGuid(links);
    }

    internal void GroupAllByGuid(IDictionary<Guid, HashSet<GuidPairKey>> links)
    {
        foreach (KeyValuePair<string, IList<TimedKey>> pair in RegistrationsByName)
        {
            GroupByKey(links, pair.Key);
        }
    }

    /// <summary>
    /// Groups one name's registrations into the caller's dictionary by first id. It creates a set
    /// for each new id and adds to any set that already exists. An unknown name adds nothing.
    /// </summary>
    internal void GroupByKey(IDictionary<Guid, HashSet<GuidPairKey>> links, string name)
    {
        IList<TimedKey> registrations;
        if (RegistrationsByName.TryGetValue(name, out registrations))
        {
            foreach (TimedKey registration in registrations)
            {
                HashSet<GuidPairKey> keys;
                if (!links.TryGetValue(registration.GetKey().GetFirstId(), out keys))
                {
                    keys = new HashSet<GuidPairKey>();
                    links[registration.GetKey().GetFirstId()] = keys;
                }
                keys.Add(registration.GetKey());
            }
        }
    }

    public void NotifyItemChanged(object sender, EntryEventArgs args)
    {
    }

    /// <summary>
    /// Only DoubleValue entries can match. A second id found among the default registrations
    /// matches for any name. The named list is checked only when there are no default registrations
    /// at all.
    /// </summary>
    public bool IsMatchingValue(EntryEventArgs args, string name)
    {
        bool result = false;
        if (args.GetItemEntry().GetValue() is DoubleValue)
        {
            if (HasProject(args.GetItemEntry().GetKey().GetSecondId()))
            {
                result = true;
            }
            else if (!HasDefaultRegistrations() && HasProjectItem(args.GetItemEntry().GetKey().GetSecondId(), name))
            {
                result = true;
            }
        }
        return result;
    }

    public void SaveAll()
    {
    }

    internal void RaiseValueWritten(object sender, EventArgs args)
    {
        ValueWritten(sender, args);
    }

    internal void RaiseStateChanged(object sender, EventArgs args)
    {
        StateChanged(sender, args);
    }

    internal void RaiseLayoutChanged(object sender, EventArgs args)
    {
        LayoutChanged(sender, args);
    }

    internal void SetScale(double scale)
    {
    }

    /// <summary>
    /// Each registration under the name gets its own TimedValueItem, stamped with local
    /// DateTime.Now and both ids from its key. The value is converted by ValueConverterFactory and
    /// must cast to ValueBase. An unknown name sends nothing.
    /// </summary>
    public void SendValue(string name, object value)
    {
        IList<TimedKey> registrations = GetRegistrations(name);
        if (registrations != null)
        {
            foreach (TimedKey registration in registrations)
            {
                TimedValueItem item = new TimedValueItem(DateTime.Now, registration.GetKey().GetFirstId(), registration.GetKey().GetSecondId(), (ValueBase)ValueConverterFactory.Instance.CreateFromValue(value));
                RaiseValueWritten(this, new EntryEventArgs(item));
            }
        }
    }

    /// <summary>
    /// Holds one GuidPairKey's title, kind and source strings plus a map from a name to a target
    /// key. Setting a name again overwrites its target.
    /// </summary>
    internal sealed class RegistrationEntry
    {
        private string _title;
        private string _kind;
        private string _source;
        internal IDictionary<string, GuidPairKey> Targets;

        internal RegistrationEntry(string title, string kind, string source)
        {
            SetTitle(title);
            SetKind(kind);
            SetSource(source);
            Targets = new Dictionary<string, GuidPairKey>();
        }

        internal void SetTitle(string value)
        {
            _title = value;
        }

        internal string GetTitle()
        {
            return _title;
        }

        internal void SetKind(string value)
        {
            _kind = value;
        }

        internal string GetKind()
        {
            return _kind;
        }

        internal void SetSource(string value)
        {
            _source = value;
        }

        internal string GetSource()
        {
            return _source;
        }

        internal void SetTarget(string name, GuidPairKey target)
        {
            Targets[name] = target;
        }

        /// <summary>
        /// Returns null for a name that has no target.
        /// </summary>
        internal GuidPairKey GetTarget(string name)
        {
            GuidPairKey target = null;
            Targets.TryGetValue(name, out target);
            return target;
        }

        /// <summary>
        /// Uses GuidPairKey's default equality, not IsSamePair.
        /// </summary>
        internal bool ContainsTarget(GuidPairKey target)
        {
            return Targets.Values.Contains(target);
        }

        /// <summary>
        /// Indexes Targets directly, so a name with no target raises KeyNotFoundException.
        /// </summary>
        internal bool MatchesTarget(GuidPairKey target, string name)
        {
            return Targets[name].IsSamePair(target);
        }
    }
}
