using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using ESFCPROJECTOBJECTSLib;
using ESFCSTATIONLib;
using GaldaVio.Model.JsonModel;
using Xunit;

// The value flow between the station stand-in (stubs/EsfStation/Station.xml) and the sessions' job stores,
// through ProcessManager as SessionManager creates it.
[Collection("WebService")]
public class StationTests
{
    private static readonly Guid House = new Guid("0d000000-0000-4000-8000-000000000001");
    private static readonly Guid Office = new Guid("0d000000-0000-4000-8000-000000000002");
    private static readonly Guid Light = new Guid("1e000000-0000-4000-8000-000000000001");
    private static readonly Guid Dimmer = new Guid("1e000000-0000-4000-8000-000000000002");
    private static readonly Guid Fan = new Guid("1e000000-0000-4000-8000-000000000003");
    private static readonly Guid Status = new Guid("1e000000-0000-4000-8000-000000000004");
    private static readonly Guid Service = new Guid("1e000000-0000-4000-8000-000000000005");
    private static readonly Guid Leak = new Guid("a1000000-0000-4000-8000-000000000001");

    private static ProcessManager Start()
    {
        ProcessManager manager = new ProcessManager();
        manager.Start();
        return manager;
    }

    // opens the domain's job store as a session does and connects a client subscribed to the items
    private static int Connect(IJobStore store, Guid domain, params Guid[] items)
    {
        store.Start();
        int client = store.ConnectClient();
        store.Subscribe(client, new HashSet<GuidPairKey>(items.Select(item => new GuidPairKey(domain, item))));
        return client;
    }

    // polls the client's messages until each match has one (at most 5 s); returns all messages read
    private static List<TimedKey> WaitFor(IJobStore store, int client, params Func<TimedKey, bool>[] matches)
    {
        List<TimedKey> read = new List<TimedKey>();
        for (int wait = 0; wait < 250 && !matches.All(read.Any); wait++)
        {
            Thread.Sleep(20);
            read.AddRange(store.GetMessages(client).Select(message => message.GetEntry()));
        }
        Assert.All(matches, match => Assert.Contains(read, entry => match(entry)));
        return read;
    }

    private static Func<TimedKey, bool> ValueOf(Guid item, Func<ValueBase, bool> match)
    {
        return entry => entry is TimedValueItem && entry.GetKey().GetSecondId() == item && match(((TimedValueItem)entry).GetValue());
    }

    private static Func<TimedKey, bool> Number(Guid item, double value)
    {
        return ValueOf(item, v => v is DoubleValue && ((DoubleValue)v).GetValue() == value);
    }

    private static void Write(IJobStore store, int client, Guid domain, Guid item, ValueBase value)
    {
        store.SendValue(client, new TimedValueItem(DateTime.UtcNow, domain, item, value));
    }

    [Fact]
    public void SubscribedClientGetsTheCurrentValuesAndLaterChanges()
    {
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(Office);
        Guid temperature = new Guid("1e000000-0000-4000-8000-000000000011");
        Guid window = new Guid("1e000000-0000-4000-8000-000000000012");
        int client = Connect(store, Office, temperature, window);

        WaitFor(store, client, Number(temperature, 21.5), Number(window, 0));

        ProcessManager other = Start();
        IJobStore otherStore = other.FindById(Office);
        Write(otherStore, Connect(otherStore, Office), Office, temperature, new DoubleValue(22.5));
        WaitFor(store, client, Number(temperature, 22.5));
        Assert.Same(store, manager.GetCurrent());
        other.Stop();
        manager.Stop();
    }

    [Fact]
    public void WrittenValueReachesTheStationAndEverySubscribedClient()
    {
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(House);
        int writer = Connect(store, House, Dimmer);
        int reader = Connect(store, House, Dimmer);

        Write(store, writer, House, Dimmer, new DoubleValue(63.5));
        WaitFor(store, writer, Number(Dimmer, 63.5));
        WaitFor(store, reader, Number(Dimmer, 63.5));

        ProcessManager other = Start();
        IJobStore otherStore = other.FindById(House);
        WaitFor(otherStore, Connect(otherStore, House, Dimmer), Number(Dimmer, 63.5));
        other.Stop();
        manager.Stop();
    }

    [Fact]
    public void AlarmRaisedByTheStationReachesTheClients()
    {
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(House);
        int client = Connect(store, House, Dimmer);
        EsfCStation.GetLocal().SetAlarmState(House, Leak, false);

        EsfCStation.GetLocal().SetAlarmState(House, Leak, true);
        WaitFor(store, client, entry => entry is TimedIdentifier && entry.GetKey().IsSamePair(new GuidPairKey(House, Leak)));
        EsfCStation.GetLocal().SetAlarmState(House, Leak, false);
        manager.Stop();
    }

    [Fact]
    public void StoppingReleasesTheListeners()
    {
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(House);
        Connect(store, House, Dimmer);
        object station = Field(manager, "station");
        object domain = Field(store, "packetListener");
        IEnumerable stationListeners = (IEnumerable)Field(EsfCStation.GetLocal(), "listeners");
        IEnumerable domainListeners = (IEnumerable)Field(EsfCStation.GetLocal().EsfGetDomCtlr(House), "listeners");
        Assert.Contains(station, Values(stationListeners));
        Assert.Contains(domain, Values(domainListeners));

        manager.Stop();

        Assert.DoesNotContain(station, Values(stationListeners));
        Assert.DoesNotContain(domain, Values(domainListeners));
        Assert.False(store.IsStarted());
        Assert.True(manager.IsEmpty());
    }

    private static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    private static List<object> Values(IEnumerable dictionary)
    {
        return dictionary.Cast<object>().Select(pair => pair.GetType().GetProperty("Value").GetValue(pair)).ToList();
    }

    [Fact]
    public void OlderTimestampIsNotApplied()
    {
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(House);
        int client = Connect(store, House, Dimmer);
        TimedKey current = WaitFor(store, client, ValueOf(Dimmer, v => v is DoubleValue)).First(ValueOf(Dimmer, v => v is DoubleValue));

        store.AddEntries(new List<TimedValueItem> { new TimedValueItem(current.GetTimestamp().AddMinutes(-1), House, Dimmer, new DoubleValue(-1)) });
        store.AddEntries(new List<TimedValueItem> { new TimedValueItem(current.GetTimestamp().AddMinutes(1), House, Dimmer, new DoubleValue(-2)) });

        List<TimedKey> read = WaitFor(store, client, Number(Dimmer, -2));
        Assert.DoesNotContain(read, entry => Number(Dimmer, -1)(entry));
        manager.Stop();
    }

    [Fact]
    public void ChangesOfKeysNoClientSubscribedAreNotDelivered()
    {
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(House);
        int client = Connect(store, House, Dimmer);

        Write(store, client, House, Fan, new IntValue(2));
        Write(store, client, House, Dimmer, new DoubleValue(12.5));

        List<TimedKey> read = WaitFor(store, client, Number(Dimmer, 12.5));
        Assert.DoesNotContain(read, entry => entry.GetKey().GetSecondId() == Fan);
        manager.Stop();
    }

    [Theory]
    [InlineData("double")]
    [InlineData("bool")]
    [InlineData("string")]
    [InlineData("date")]
    public void EachValueTypeSurvivesTheRoundTrip(string type)
    {
        DateTime date = new DateTime(2026, 9, 1, 7, 30, 0, DateTimeKind.Utc);
        Guid item = type == "double" ? Dimmer : type == "bool" ? Light : type == "string" ? Status : Service;
        ValueBase written = type == "double" ? new DoubleValue(42.25)
            : type == "bool" ? new BooleanValue(true) : type == "string" ? new StringValue("Filter change due") : (ValueBase)new BlobValue(date);
        Func<ValueBase, bool> received = type == "double" ? v => v is DoubleValue && ((DoubleValue)v).GetValue() == 42.25
            : type == "bool" ? v => v is DoubleValue && ((DoubleValue)v).GetValue() == 1
            : type == "string" ? v => v is StringValue && ((StringValue)v).GetValue() == "Filter change due"
            : (Func<ValueBase, bool>)(v => v is BlobValue && ((BlobValue)v).GetValue() == date);
        ProcessManager manager = Start();
        IJobStore store = manager.FindById(House);
        int client = Connect(store, House, item);

        Write(store, client, House, item, written);

        WaitFor(store, client, ValueOf(item, received));
        Assert.Empty(store.GetErrors(client));
        manager.Stop();
    }

    [Fact]
    public void ListsTheStationUsersAndSitesAndPushesTheConfiguration()
    {
        ProcessManager manager = new ProcessManager();
        Assert.Empty(manager.GetProjectPaths());
        manager.Start();

        Assert.Equal(new[] { "admin", "operator" }, manager.GetUserNames());
        Assert.Equal(2, manager.GetProjectPaths().Count(path => path.EndsWith("VisProjects/DemoHouse") || path.EndsWith("VisProjects/Office")));
        Assert.Equal("op123", manager.GetUserPassword("operator"));
        manager.Configure(new ProcessConfiguration("47.37", "8.54"));
        Assert.Contains("\"Latitude\":\"47.37\"", EsfCStation.GetLocal().GetConfiguration(0));
        manager.Stop();
    }
}
