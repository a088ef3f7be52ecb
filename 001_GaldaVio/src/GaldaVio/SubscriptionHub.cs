using System;
using System.Collections.Generic;

using log4net;

/// <summary>
/// Keeps the newest value of each data point and queues the change events for every subscriber.
/// </summary>
internal sealed class SubscriptionHub : IJobStore
{
    /// <summary>
    /// A logger for logging.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(SubscriptionHub));

    /// <summary>
    /// The id for the next subscriber.
    /// </summary>
    private int nextId;

    /// <summary>
    /// Whether the worker is running.
    /// </summary>
    private bool running;

    /// <summary>
    /// The session id.
    /// </summary>
    private Guid sessionId;

    /// <summary>
    /// Lock for the pending events.
    /// </summary>
    private readonly object subscribersLock = new object();

    /// <summary>
    /// The pending events per subscriber.
    /// </summary>
    private Dictionary<int, IList<EntryEventArgs>> pendingEvents = new Dictionary<int, IList<EntryEventArgs>>();

    /// <summary>
    /// Lock for the latest values.
    /// </summary>
    private readonly object valuesLock = new object();

    /// <summary>
    /// The latest value per data point.
    /// </summary>
    private IDictionary<GuidPairKey, TimedKey> latestValues = new Dictionary<GuidPairKey, TimedKey>();

    /// <summary>
    /// The worker that applies the updates.
    /// </summary>
    private ActionQueueWorker worker = new ActionQueueWorker();

    /// <summary>
    /// Lock for the running state.
    /// </summary>
    private readonly object stateLock = new object();

    private IDictionary<Guid, IDictionary<string, object>> metadata = new Dictionary<Guid, IDictionary<string, object>>();

    private IDictionary<Guid, IDictionary<string, object>> attributes = new Dictionary<Guid, IDictionary<string, object>>();

    private IDictionary<Guid, IDictionary<string, object>> properties = new Dictionary<Guid, IDictionary<string, object>>();

    private IDictionary<string, object> objectMetadata = new Dictionary<string, object>();

    public Guid GetDomainId()
    {
        return sessionId;
    }

    public void SetSessionId(Guid value)
    {
        sessionId = value;
    }

    public int GetClientCount()
    {
        return pendingEvents.Count;
    }

    public bool IsStarted()
    {
        lock (stateLock)
        {
            return running;
        }
    }

    public bool Start()
    {
        lock (stateLock)
        {
            if (!running)
            {
                running = true;
                worker.Start();
            }
        }
        return true;
    }

    public void Close()
    {
        lock (stateLock)
        {
            if (running)
            {
                running = false;
                worker.Stop();
            }
        }
    }

    public int ConnectClient()
    {
        int id = -1;
        lock (subscribersLock)
        {
            id = nextId;
            nextId++;
            pendingEvents.Add(id, new List<EntryEventArgs>());
        }
        if (log.IsInfoEnabled)
        {
            log.Info(ResourceStringTable.GetString(-386546137) + id);
        }
        return id;
    }

    public void DisconnectClient(int id)
    {
        if (log.IsInfoEnabled)
        {
            log.Info(ResourceStringTable.GetString(-386546087) + id);
        }
        lock (subscribersLock)
        {
            IList<EntryEventArgs> events = null;
            if (pendingEvents.TryGetValue(id, out events))
            {
                pendingEvents.Remove(id);
                if (log.IsDebugEnabled && pendingEvents.Count == 0)
                {
                    log.Info(ResourceStringTable.GetString(-386547210));
                }
            }
        }
    }

    /// <summary>
    /// Queues the latest values of the given data points for a subscriber.
    /// </summary>
    /// <param name="id">The subscriber id.</param>
    /// <param name="keys">The data points.</param>
    public void Subscribe(int id, HashSet<GuidPairKey> keys)
    {
        lock (valuesLock)
        {
            lock (subscribersLock)
            {
                foreach (GuidPairKey key in keys)
                {
                    TimedKey value;
                    if (latestValues.TryGetValue(key, out value))
                    {
                        IList<EntryEventArgs> events = null;
                        if (pendingEvents.TryGetValue(id, out events))
                        {
                            events.Add(new EntryEventArgs(value as TimedValueItem));
                        }
                    }
                }
            }
        }
    }

    public void SendValue(int id, TimedValueItem item)
    {
        if (!(item.GetValue() is ValueBase2))
        {
            if (log.IsWarnEnabled)
            {
                log.Warn(ResourceStringTable.GetString(-386545758) + item.GetValue());
            }
            return;
        }
        worker.Enqueue(() => ApplyUpdate(item));
    }

    /// <summary>
    /// Stores a copy of the entry if it is newer and queues it for all subscribers.
    /// </summary>
    /// <param name="item">The entry.</param>
    private void ApplyUpdate(TimedValueItem item)
    {
        ValueBase2 copy = (ValueBase2)(item.GetValue() as ValueBase2).Clone();
        TimedValueItem snapshot = new TimedValueItem(item.GetTimestamp(), item.GetKey().GetFirstId(), item.GetKey().GetSecondId(), copy);
        bool isNewer = true;
        lock (valuesLock)
        {
            TimedKey current = null;
            if (latestValues.TryGetValue(item.GetKey(), out current) && item.GetTimestamp() < current.GetTimestamp())
            {
                isNewer = false;
            }
            if (isNewer)
            {
                latestValues[item.GetKey()] = snapshot;
            }
        }
        if (isNewer)
        {
            lock (subscribersLock)
            {
                foreach (KeyValuePair<int, IList<EntryEventArgs>> pair in pendingEvents)
                {
                    pair.Value.Add(new EntryEventArgs(snapshot));
                }
            }
        }
    }

    public void AddEntries(IList<TimedValueItem> items)
    {
    }

    public IList<EntryEventArgs> GetMessages(int id)
    {
        lock (subscribersLock)
        {
            IList<EntryEventArgs> events = null;
            if (pendingEvents.TryGetValue(id, out events))
            {
                pendingEvents[id] = new List<EntryEventArgs>();
            }
            else
            {
                events = new List<EntryEventArgs>();
            }
            return events;
        }
    }

    /// <summary>
    /// The hub keeps no archive: the subscriber gets the latest value of the data point.
    /// </summary>
    public void RequestArchive(int id, GuidPairKey key, int index)
    {
        Subscribe(id, new HashSet<GuidPairKey>() { key });
    }

    public IDictionary<string, object> GetSchedule(Guid id)
    {
        return GetEntry(metadata, id);
    }

    public void SetSchedule(Guid id, IDictionary<string, object> values)
    {
        metadata[id] = values;
    }

    public IDictionary<string, object> GetSceneObject(Guid id)
    {
        return GetEntry(attributes, id);
    }

    public void SetSceneObject(Guid id, IDictionary<string, object> values)
    {
        attributes[id] = values;
    }

    public IDictionary<string, object> GetArchiveProperties(Guid id)
    {
        return GetEntry(properties, id);
    }

    public void SetArchiveProperties(Guid id, IDictionary<string, object> values)
    {
        properties[id] = values;
    }

    public IDictionary<string, object> GetGlobalProperties()
    {
        return objectMetadata;
    }

    public void SetGlobalProperties(object owner, IDictionary<string, object> values)
    {
        objectMetadata = values;
    }

    /// <summary>
    /// The hub talks to no station, so no request of a subscriber fails.
    /// </summary>
    public IList<Exception> GetErrors(int id)
    {
        return new List<Exception>();
    }

    private IDictionary<string, object> GetEntry(IDictionary<Guid, IDictionary<string, object>> entries, Guid id)
    {
        IDictionary<string, object> values = null;
        if (!entries.TryGetValue(id, out values))
        {
            values = new Dictionary<string, object>();
        }
        return values;
    }
}
