// Stands in for the station's COM interop libraries: ESFCPROJECTOBJECTSLib (project packets, archive requests,
// the object store of a project). The library shows no interface for the archive properties of a data point and the
// global properties of a project; here they are one plain property object of the object store (EsfCPropertyObject):
// the named values the caller gives it, kept as the stream it persists to, so that the store holds its own copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ESFCPROJECTOBJECTSLib
{
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    public enum OBJ_STORE_INFO : uint
    {
        _OBJ_STORE_INFO_DIALOGRAM = 1,
        _OBJ_STORE_INFO_PROPERTIES = 4
    }

    public interface IEsfAPacket
    {
        object EsfGetAt(int index, ref Guid iid);
    }

    public interface IEsfAPacketListener
    {
        void EsfOnPacket(IEsfAPacket packet);
    }

    public interface ISeltetecALogProjectCtlr
    {
    }

    public interface IEsfALogProjectCtlr : ISeltetecALogProjectCtlr
    {
        uint EsfAddEventListener(IEsfAPacketListener listener);
        void EsfDelEventListener(uint cookie);
        void EsfSendPVCmds(IEsfAPacket commands);
    }

    // an object of the object store (the OLE persistence interface of the stored objects)
    public interface IPersistStreamInit
    {
    }

    public interface ISeltetecALogProjectObjStore
    {
        IPersistStreamInit SeltetecObjStoreLoad(uint kind, Guid objectId, int reserved);
        void SeltetecObjStoreSave(uint kind, Guid objectId, int reserved, IPersistStreamInit obj);
    }

    public interface IEsfALogProjectArchiveRequest
    {
        void EsfSetArchiveGUID(Guid archive);
        void EsfSetTimeFrom(_FILETIME from);
        void EsfSetTimeTo(_FILETIME to);
        void EsfSetMaxValues(int maxValues);
    }

    public interface IEsfALogProjectArchiveResponse
    {
        int EsfGetValueCount();
        object EsfGetValueAt(int index, ref Guid iid);
    }

    public class EsfCLogProjectArchiveRequest : IEsfALogProjectArchiveRequest
    {
        internal Guid archive;
        internal DateTime from;
        internal DateTime to;
        internal int maxValues;

        public void EsfSetArchiveGUID(Guid archive) { this.archive = archive; }
        public void EsfSetTimeFrom(_FILETIME from) { this.from = ToDateTime(from); }
        public void EsfSetTimeTo(_FILETIME to) { this.to = ToDateTime(to); }
        public void EsfSetMaxValues(int maxValues) { this.maxValues = maxValues; }

        private static DateTime ToDateTime(_FILETIME time)
        {
            return DateTime.FromFileTimeUtc(((long)time.dwHighDateTime << 32) | time.dwLowDateTime);
        }
    }

    public class EsfCLogProjectArchiveResponse : IEsfALogProjectArchiveResponse
    {
        private readonly IList<ESFCPVOBJECTSLib.IEsfAPVValue> values;

        internal EsfCLogProjectArchiveResponse(IList<ESFCPVOBJECTSLib.IEsfAPVValue> values)
        {
            this.values = values;
        }

        public int EsfGetValueCount() { return values.Count; }

        public object EsfGetValueAt(int index, ref Guid iid) { return ESFCCOMMONLib.Com.Query(values[index], iid); }
    }

    public interface IEsfAPropertyObject
    {
        IDictionary<string, object> EsfGetProperties();
        void EsfSetProperties(IDictionary<string, object> properties);
    }

    public class EsfCPropertyObject : IEsfAPropertyObject, IPersistStreamInit
    {
        private byte[] stream;

        internal EsfCPropertyObject Copy()
        {
            return new EsfCPropertyObject { stream = stream };
        }

        public IDictionary<string, object> EsfGetProperties()
        {
            return (IDictionary<string, object>)new BinaryFormatter().Deserialize(new MemoryStream(stream));
        }

        public void EsfSetProperties(IDictionary<string, object> properties)
        {
            MemoryStream target = new MemoryStream();
            new BinaryFormatter().Serialize(target, properties);
            stream = target.ToArray();
        }
    }
}
