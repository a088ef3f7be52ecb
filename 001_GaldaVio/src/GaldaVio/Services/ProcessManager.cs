using System;
using System.Collections.Generic;
using GaldaVio.Model.JsonModel;

/// <summary>
/// The server's station connections: the job stores (one per station project) that carry the data point
/// values between the sessions and the station, the project locks, and the sync registration.
/// </summary>
internal sealed class ProcessManager : IConfigurationStore
{
    public void Load()
    {
        throw new NotImplementedException();
    }

    public void Save()
    {
        throw new NotImplementedException();
    }

    public int Import(string source, string target)
    {
        throw new NotImplementedException();
    }

    public void SetLimit(int limit)
    {
        throw new NotImplementedException();
    }

    public IList<string> GetNames()
    {
        throw new NotImplementedException();
    }

    public int GetCount()
    {
        throw new NotImplementedException();
    }

    public bool Contains(IJobStore store)
    {
        throw new NotImplementedException();
    }

    public void Add(IJobStore store)
    {
        throw new NotImplementedException();
    }

    public IJobStore GetCurrent()
    {
        throw new NotImplementedException();
    }

    public bool IsEmpty()
    {
        throw new NotImplementedException();
    }

    public IJobStore FindById(Guid id)
    {
        throw new NotImplementedException();
    }

    public void RemoveById(Guid id)
    {
        throw new NotImplementedException();
    }

    public void Configure(ProcessConfiguration configuration)
    {
        throw new NotImplementedException();
    }

    public ILifecycleGate GetGate(string name)
    {
        throw new NotImplementedException();
    }

    public IList<string> ListKeys()
    {
        throw new NotImplementedException();
    }

    public string Translate(string text)
    {
        throw new NotImplementedException();
    }
}
