using System;
using System.Collections.Generic;
using System.Configuration;
using GaldaVio.Model.JsonModel;

/// <summary>
/// The server's station connections: the job stores (one per station project) that carry the data point
/// values between the sessions and the station, the project locks, and the sync registration.
/// </summary>
internal sealed class ProcessManager : IConfigurationStore
{
    private readonly StationEventListener station = new StationEventListener();

    private readonly object storesLock = new object();

    private readonly IDictionary<Guid, IJobStore> stores = new Dictionary<Guid, IJobStore>();

    private IJobStore current;

    /// <summary>
    /// Connects to the station (at the start of the application) and opens the job store of the station's vis project
    /// the server belongs to (appSettings ProjectName): it is the current one until a session opens another.
    /// </summary>
    public void Start()
    {
        station.Start();
        ProjectLock project = station.FindDomainByName(ConfigurationManager.AppSettings[ResourceStringTable.GetString(-386504005)]);
        if (project != null)
        {
            FindById(project.GetGuid());
        }
    }

    /// <summary>
    /// Closes the job stores, which releases their domains, and disconnects from the station (at shutdown).
    /// </summary>
    public void Stop()
    {
        lock (storesLock)
        {
            foreach (IJobStore store in stores.Values)
            {
                store.Close();
            }
            stores.Clear();
            current = null;
        }
        station.Stop();
    }

    /// <summary>
    /// Nothing in the server calls it, and nothing shows what it would import.
    /// </summary>
    public int Import(string source, string target)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Nothing in the server calls it, and nothing shows what it would limit.
    /// </summary>
    public void SetLimit(int limit)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The paths of the station's vis projects (the sites).
    /// </summary>
    public IList<string> GetProjectPaths()
    {
        return station.GetDomainPaths();
    }

    public int GetCount()
    {
        lock (storesLock)
        {
            return stores.Count;
        }
    }

    public bool Contains(IJobStore store)
    {
        lock (storesLock)
        {
            return stores.Values.Contains(store);
        }
    }

    public void Add(IJobStore store)
    {
        lock (storesLock)
        {
            stores[store.GetDomainId()] = store;
            current = store;
        }
    }

    /// <summary>
    /// The job store last opened or found (from the start that of the vis project), or null.
    /// </summary>
    public IJobStore GetCurrent()
    {
        lock (storesLock)
        {
            return current;
        }
    }

    public bool IsEmpty()
    {
        return GetCount() == 0;
    }

    /// <summary>
    /// The job store of a station project (domain); it is made on first use. Null when the station has no such project.
    /// </summary>
    public IJobStore FindById(Guid id)
    {
        lock (storesLock)
        {
            IJobStore store;
            if (!stores.TryGetValue(id, out store))
            {
                PacketListener domain = station.GetDomain(id);
                if (domain == null)
                {
                    return null;
                }
                store = new ValueSubscriptionManager(domain, station);
                stores.Add(id, store);
            }
            current = store;
            return store;
        }
    }

    public void RemoveById(Guid id)
    {
        lock (storesLock)
        {
            IJobStore store;
            if (stores.TryGetValue(id, out store))
            {
                store.Close();
                stores.Remove(id);
                if (current == store)
                {
                    current = null;
                }
            }
        }
    }

    public void Configure(ProcessConfiguration configuration)
    {
        station.PushConfiguration(configuration);
    }

    /// <summary>
    /// The lock of the station's vis project of that name, or null.
    /// </summary>
    public ILifecycleGate GetProjectLock(string name)
    {
        return station.FindDomainByName(name);
    }

    /// <summary>
    /// The names of the station's authorised users.
    /// </summary>
    public IList<string> GetUserNames()
    {
        return station.GetAuthUserNames();
    }

    /// <summary>
    /// The password of the station's authorised user of that name, or null.
    /// </summary>
    public string GetUserPassword(string user)
    {
        return station.GetAuthUserPassword(user);
    }
}
