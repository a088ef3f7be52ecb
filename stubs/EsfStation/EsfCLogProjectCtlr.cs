// Stands in for the station's COM interop libraries: the controller of a vis-project domain (ESFCPROJECTOBJECTSLib):
// its data points with their archive, the listeners it pushes process values to while the domain is activated,
// its object store (scenes, time switches, property objects) and the lock of the vis project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using ESFCCOMMONLib;
using ESFCFP1SCENEOBJLib;
using ESFCFP1TIMESWOBJLib;
using ESFCPVOBJECTSLib;
using ESFCSTATIONLib;
using ESFCSTATIONOBJECTSLib;
using ESFCVISOBJECTSLib;

namespace ESFCPROJECTOBJECTSLib
{
    public class EsfCLogProjectCtlr : IEsfADomCtlr, IEsfALogProjectCtlr, ISeltetecALogProjectObjStore, IEsfADomSvcInfo, ISeltetecAVisProjectAccess
    {
        private const uint SceneStore = 3;
        private const int MaxSamples = 1000;

        private static readonly Dictionary<string, Type> TypeNames = new Dictionary<string, Type>
        {
            { "bool", typeof(bool) }, { "int", typeof(int) }, { "double", typeof(double) }, { "string", typeof(string) }, { "DateTime", typeof(DateTime) }
        };

        private readonly EsfCStation station;
        private readonly EsfCVisProjectInfo info;
        private readonly string path;
        private readonly object sync = new object();
        private readonly Dictionary<Guid, Type> types = new Dictionary<Guid, Type>();
        private readonly Dictionary<Guid, List<KeyValuePair<DateTime, object>>> samples = new Dictionary<Guid, List<KeyValuePair<DateTime, object>>>();
        private readonly Dictionary<uint, IEsfAPacketListener> listeners = new Dictionary<uint, IEsfAPacketListener>();
        private readonly Dictionary<(uint, Guid), IPersistStreamInit> objects = new Dictionary<(uint, Guid), IPersistStreamInit>();
        private int activations;
        private bool isLocked;

        internal EsfCLogProjectCtlr(EsfCStation station, XElement domain, string folder)
        {
            this.station = station;
            info = new EsfCVisProjectInfo(new Guid((string)domain.Attribute("id")), (string)domain.Attribute("name"));
            path = Path.Combine(folder, (string)domain.Attribute("path"));
            DateTime loaded = DateTime.UtcNow;
            foreach (XElement item in domain.Elements("item"))
            {
                Guid id = new Guid((string)item.Attribute("id"));
                Type type = TypeNames[(string)item.Attribute("type")];
                types.Add(id, type);
                samples.Add(id, item.Elements("sample").Select(sample => new KeyValuePair<DateTime, object>(ToUtc((string)sample.Attribute("time")), ConvertTo((string)sample.Attribute("value"), type)))
                    .Concat(new[] { new KeyValuePair<DateTime, object>(loaded, ConvertTo((string)item.Attribute("value"), type)) }).ToList());
            }
            foreach (XElement scene in domain.Elements("scene"))
            {
                objects.Add((SceneStore, new Guid((string)scene.Attribute("id"))), new ESFB_FP1SCENE(scene.Elements("ch").Select(EsfCStation.ReadStruct<ESFB_FP1SCENE_CHRef>).ToArray(),
                    new Guid((string)scene.Attribute("sendDom")), new Guid((string)scene.Attribute("sendItem")), (uint)scene.Attribute("sendChannel")));
            }
            foreach (XElement timeSwitch in domain.Elements("timeswitch"))
            {
                objects.Add(((uint)OBJ_STORE_INFO._OBJ_STORE_INFO_DIALOGRAM, new Guid((string)timeSwitch.Attribute("id"))), new ESFB_FAPTSG(
                    timeSwitch.Elements("dp").Select(EsfCStation.ReadStruct<ESFB_FAPTS_DPRef>).ToArray(), timeSwitch.Elements("cmd").Select(EsfCStation.ReadStruct<ESFB_FAPTSG_WeekCmd>).ToArray()));
            }
        }

        public object EsfQueryService(Guid userId, ref Guid iid)
        {
            station.CheckUser(userId);
            return Com.Query(this, iid);
        }

        public object SeltetecQueryService(Guid userId, ref Guid iid)
        {
            return EsfQueryService(userId, ref iid);
        }

        public string EsfGetDomPath() { return path; }

        public IEsfADomInfo EsfGetDomInfo() { return info; }

        public uint EsfAddEventListener(IEsfAPacketListener listener)
        {
            uint cookie = station.NextCookie();
            lock (sync)
            {
                listeners.Add(cookie, listener);
            }
            return cookie;
        }

        public void EsfDelEventListener(uint cookie)
        {
            lock (sync)
            {
                listeners.Remove(cookie);
            }
        }

        // Executes the commands of the packet; the answers are pushed to the listeners of the domain.
        public void EsfSendPVCmds(IEsfAPacket commands)
        {
            EsfCStdPacket packet = (EsfCStdPacket)commands;
            Guid listIid = typeof(IEsfAEventList).GUID;
            for (int index = 0; index < packet.EsfGetCount(); index++)
            {
                IEsfAEventList events = (IEsfAEventList)packet.EsfGetAt(index, ref listIid);
                uint position = events.EsfGetHeadPosition();
                while (position != 0)
                {
                    Execute(events.EsfGetNext(ref position));
                }
            }
        }

        private void Execute(IEsfAEvent command)
        {
            Guid item = command.EsfGetArgGUID();
            Type type;
            if (command.EsfGetCategory() != (uint)EsfEventCategory.EsfSceneObjectActivityEvent || !types.TryGetValue(item, out type))
            {
                throw new COMException("Unknown command or data point " + item, Com.E_INVALIDARG);
            }
            List<KeyValuePair<DateTime, object>> archive = samples[item];
            switch ((EsfPerspectiveType)command.EsfGetReason())
            {
                case EsfPerspectiveType.EsfPerspectiveNone:
                    KeyValuePair<DateTime, object> current;
                    lock (sync)
                    {
                        current = archive[archive.Count - 1];
                    }
                    Push(EsfAEventPV.EsfAPVValueResponse, item, new EsfCPVValue(current.Value, current.Key), current.Key);
                    break;
                case EsfPerspectiveType.EsfPerspectiveSession:
                    object value = ConvertTo(command.EsfGetArgVARIANT(), type);
                    DateTime now = DateTime.UtcNow;
                    lock (sync)
                    {
                        archive.Add(new KeyValuePair<DateTime, object>(now, value));
                        if (archive.Count > MaxSamples)
                        {
                            archive.RemoveAt(0);
                        }
                    }
                    Push(EsfAEventPV.EsfAPVValueChange, item, new EsfCPVValue(value, now), now);
                    station.OnValueChanged(info.EsfGetID(), item, value);
                    break;
                case EsfPerspectiveType.EsfPerspectiveProject:
                    EsfCLogProjectArchiveRequest request = (EsfCLogProjectArchiveRequest)command.EsfGetArgVARIANT();
                    List<IEsfAPVValue> values;
                    lock (sync)
                    {
                        values = archive.Where(sample => sample.Key >= request.from && sample.Key <= request.to)
                            .Select(sample => (IEsfAPVValue)new EsfCPVValue(sample.Value, sample.Key)).ToList();
                    }
                    if (request.maxValues > 0 && values.Count > request.maxValues)
                    {
                        values.RemoveRange(0, values.Count - request.maxValues);
                    }
                    Push(EsfAEventPV.EsfAPVArchiveResponse, item, new EsfCLogProjectArchiveResponse(values), DateTime.UtcNow);
                    break;
                default:
                    throw new COMException("Unknown command " + command.EsfGetReason(), Com.E_INVALIDARG);
            }
        }

        // pushes on the caller's thread, only while the domain is activated
        private void Push(EsfAEventPV reason, Guid item, object argument, DateTime time)
        {
            IEsfAPacketListener[] targets;
            lock (sync)
            {
                if (activations == 0)
                {
                    return;
                }
                targets = listeners.Values.ToArray();
            }
            EsfCStdPacket packet = EsfCStdPacket.Of(EsfCStdEvent.Create((uint)EsfAFacility.EsfAFacilityPV, (uint)reason, info.EsfGetID(), item, argument, time));
            foreach (IEsfAPacketListener listener in targets)
            {
                listener.EsfOnPacket(packet);
            }
        }

        public IPersistStreamInit SeltetecObjStoreLoad(uint kind, Guid objectId, int reserved)
        {
            IPersistStreamInit stored;
            lock (sync)
            {
                objects.TryGetValue((kind, objectId), out stored);
            }
            return Copy(stored);
        }

        public void SeltetecObjStoreSave(uint kind, Guid objectId, int reserved, IPersistStreamInit obj)
        {
            lock (sync)
            {
                objects[(kind, objectId)] = Copy(obj);
            }
        }

        // the store keeps its own copy: a loaded object changes the store only when it is saved
        private static IPersistStreamInit Copy(IPersistStreamInit obj)
        {
            ESFB_FP1SCENE scene = obj as ESFB_FP1SCENE;
            ESFB_FAPTSG timeSwitch = obj as ESFB_FAPTSG;
            EsfCPropertyObject properties = obj as EsfCPropertyObject;
            return scene != null ? scene.Copy() : timeSwitch != null ? timeSwitch.Copy() : properties != null ? properties.Copy() : obj;
        }

        // Locks the vis project; waits up to wait seconds for another lock to end, else refuses.
        public void SeltetecLock(Guid site, uint wait, out uint locked)
        {
            CheckSite(site);
            DateTime until = DateTime.UtcNow.AddSeconds(wait);
            lock (sync)
            {
                TimeSpan left;
                while (isLocked && (left = until - DateTime.UtcNow) > TimeSpan.Zero)
                {
                    Monitor.Wait(sync, left);
                }
                if (isLocked)
                {
                    throw new COMException("The vis project " + site + " is locked", Com.E_ACCESSDENIED);
                }
                isLocked = true;
            }
            locked = 1;
        }

        public void SeltetecUnlock(Guid site, uint wait, out uint locked)
        {
            CheckSite(site);
            lock (sync)
            {
                isLocked = false;
                Monitor.PulseAll(sync);
            }
            locked = 0;
        }

        private void CheckSite(Guid site)
        {
            if (site != info.EsfGetID())
            {
                throw new COMException("Unknown site " + site, Com.E_INVALIDARG);
            }
        }

        internal void Activate(bool on)
        {
            lock (sync)
            {
                activations = on ? activations + 1 : Math.Max(0, activations - 1);
            }
        }

        internal object GetValue(Guid item)
        {
            lock (sync)
            {
                return samples[item].Last().Value;
            }
        }

        private static object ConvertTo(object value, Type type)
        {
            try
            {
                return value is string && type == typeof(DateTime) ? ToUtc((string)value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new COMException("The value " + value + " does not fit a " + type.Name + " data point", Com.DISP_E_TYPEMISMATCH);
            }
        }

        private static DateTime ToUtc(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }
    }
}
