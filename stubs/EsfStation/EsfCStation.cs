// Stands in for the station's COM interop libraries: the local station behind ESFCSTATIONLib, kept in memory and
// loaded from Station.xml beside the dll (domains with their data points, scenes and time switches, authorised
// users, alarms linked to data points). A run or a test raises or changes an alarm with SetAlarmState, or by
// writing the data point the alarm is linked to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ESFCCOMMONLib;
using ESFCPROJECTOBJECTSLib;
using ESFCSTATIONOBJECTSLib;
using IEsfAPacketListener = ESFCSTATIONOBJECTSLib.IEsfAPacketListener;

namespace ESFCSTATIONLib
{
    public class EsfCStation : IEsfAStation, IEsfAStationDomsMgr, IEsfAStationLog, IEsfAAuthUsersDataMgr, IEsfAStationAlarmMgr
    {
        // the service id under which the station serves its authorised users
        private static readonly Guid AuthUsersService = new Guid("D1B978C8-4B65-481F-93C4-4A93BEB56B35");

        private static readonly Lazy<EsfCStation> Local = new Lazy<EsfCStation>(() => new EsfCStation(
            Path.Combine(Path.GetDirectoryName(new Uri(typeof(EsfCStation).Assembly.CodeBase).LocalPath), "Station.xml")));

        private readonly object sync = new object();
        private readonly List<EsfCLogProjectCtlr> domains = new List<EsfCLogProjectCtlr>();
        private readonly List<EsfAuthUserRecord> authUsers = new List<EsfAuthUserRecord>();
        private readonly HashSet<Guid> users = new HashSet<Guid>();
        private readonly Dictionary<uint, IEsfAPacketListener> listeners = new Dictionary<uint, IEsfAPacketListener>();
        private readonly Dictionary<(Guid, Guid), bool> alarms = new Dictionary<(Guid, Guid), bool>();
        private readonly List<(Guid dom, Guid item, Guid alarm)> alarmLinks = new List<(Guid, Guid, Guid)>();
        private readonly Dictionary<int, string> configurations = new Dictionary<int, string>();
        private uint lastCookie;

        private EsfCStation(string file)
        {
            XElement root = XDocument.Load(file).Root;
            foreach (XElement user in root.Elements("user"))
            {
                authUsers.Add(new EsfAuthUserRecord { bstrName = (string)user.Attribute("name"), bstrPassword = (string)user.Attribute("password") });
            }
            foreach (XElement domain in root.Elements("domain"))
            {
                EsfCLogProjectCtlr controller = new EsfCLogProjectCtlr(this, domain, Path.GetDirectoryName(file));
                Guid domId = controller.EsfGetDomInfo().EsfGetID();
                domains.Add(controller);
                foreach (XElement alarm in domain.Elements("alarm"))
                {
                    Guid item = new Guid((string)alarm.Attribute("item"));
                    Guid alarmId = new Guid((string)alarm.Attribute("id"));
                    alarmLinks.Add((domId, item, alarmId));
                    alarms[(domId, alarmId)] = IsOn(controller.GetValue(item));
                }
            }
        }

        public static EsfCStation GetLocal()
        {
            return Local.Value;
        }

        // Raises (on) or clears an alarm of a domain and pushes the change to the station's listeners.
        public void SetAlarmState(Guid domId, Guid alarmId, bool on)
        {
            bool known;
            IEsfAPacketListener[] targets;
            lock (sync)
            {
                bool was;
                known = alarms.TryGetValue((domId, alarmId), out was);
                if (known && was == on)
                {
                    return;
                }
                alarms[(domId, alarmId)] = on;
                targets = listeners.Values.ToArray();
            }
            EsfAStaEvent reason = known ? EsfAStaEvent.EsfAStaAlarmStateChanged : EsfAStaEvent.EsfAStaAlarmStateCreated;
            EsfCStdPacket packet = EsfCStdPacket.Of(EsfCStdEvent.Create((uint)EsfAFacility.EsfAFacilityStation, (uint)reason, domId, alarmId, null, DateTime.UtcNow));
            foreach (IEsfAPacketListener listener in targets)
            {
                listener.EsfOnPacket(packet);
            }
        }

        // the configuration last handed to the station for that kind, or null
        public string GetConfiguration(int kind)
        {
            lock (sync)
            {
                string configuration;
                configurations.TryGetValue(kind, out configuration);
                return configuration;
            }
        }

        public IEsfAStationDomsMgr EsfGetDomsMgr() { return this; }

        public object EsfQueryService(ref Guid iid)
        {
            return iid == AuthUsersService ? this : Com.Query(this, iid);
        }

        public ESFCSTATIONOBJECTSLib.IEsfAPacket EsfGetDomInfos()
        {
            EsfCStdPacket infos = new EsfCStdPacket();
            foreach (EsfCLogProjectCtlr domain in domains)
            {
                infos.EsfAdd(domain.EsfGetDomInfo());
            }
            return infos;
        }

        public IEsfADomCtlr EsfGetDomCtlr(Guid domId)
        {
            return domains.FirstOrDefault(domain => domain.EsfGetDomInfo().EsfGetID() == domId);
        }

        public void EsfActivateDom(Guid domId, int activate)
        {
            EsfCLogProjectCtlr domain = (EsfCLogProjectCtlr)EsfGetDomCtlr(domId);
            if (domain == null)
            {
                throw new COMException("Unknown domain " + domId, Com.E_INVALIDARG);
            }
            domain.Activate(activate != 0);
        }

        public uint EsfGetUsersCount() { return (uint)authUsers.Count; }

        public uint EsfGetUsersList(uint count, EsfAuthUserRecord[] records)
        {
            int listed = (int)Math.Min(Math.Min(count, records.Length), authUsers.Count);
            authUsers.CopyTo(0, records, 0, listed);
            return (uint)listed;
        }

        public int EsfGetAlarmState(Guid domId, Guid alarmId, ref EsfStationAlarmState state)
        {
            lock (sync)
            {
                bool on;
                if (!alarms.TryGetValue((domId, alarmId), out on))
                {
                    return 0;
                }
                state.bOn = on ? 1 : 0;
                return 1;
            }
        }

        internal void AddUser(Guid userId)
        {
            lock (sync)
            {
                users.Add(userId);
            }
        }

        // per-user services are served to the station's users only
        internal void CheckUser(Guid userId)
        {
            lock (sync)
            {
                if (!users.Contains(userId))
                {
                    throw new COMException("Unknown user " + userId, Com.E_ACCESSDENIED);
                }
            }
        }

        internal uint NextCookie()
        {
            lock (sync)
            {
                return ++lastCookie;
            }
        }

        internal uint AddListener(IEsfAPacketListener listener)
        {
            uint cookie = NextCookie();
            lock (sync)
            {
                listeners.Add(cookie, listener);
            }
            return cookie;
        }

        internal void RemoveListener(uint cookie)
        {
            lock (sync)
            {
                listeners.Remove(cookie);
            }
        }

        internal void SetConfiguration(int kind, string configuration)
        {
            lock (sync)
            {
                configurations[kind] = configuration;
            }
        }

        // a written data point drives the alarms linked to it: a value other than 0/false raises them
        internal void OnValueChanged(Guid domId, Guid item, object value)
        {
            foreach ((Guid dom, Guid item, Guid alarm) link in alarmLinks)
            {
                if (link.dom == domId && link.item == item)
                {
                    SetAlarmState(domId, link.alarm, IsOn(value));
                }
            }
        }

        private static bool IsOn(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }

        // reads a record of the data file: each attribute sets the field of that name
        internal static T ReadStruct<T>(XElement element) where T : struct
        {
            object record = new T();
            foreach (XAttribute attribute in element.Attributes())
            {
                FieldInfo field = typeof(T).GetField(attribute.Name.LocalName) ?? throw new InvalidDataException("No field " + attribute.Name + " in " + typeof(T).Name);
                field.SetValue(record, field.FieldType == typeof(Guid) ? new Guid(attribute.Value)
                    : field.FieldType == typeof(object) ? double.Parse(attribute.Value, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(attribute.Value, field.FieldType, CultureInfo.InvariantCulture));
            }
            return (T)record;
        }
    }
}
