// Stands in for the station's COM interop libraries: ESFCPROJECTOBJECTSLib (project packets, archive requests,
// the object store of a project).
using System;
using System.Collections.Generic;

namespace ESFCPROJECTOBJECTSLib
{
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    public enum OBJ_STORE_INFO : uint
    {
        _OBJ_STORE_INFO_DIALOGRAM = 1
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
}
