// Stands in for the station's COM interop libraries: ESFCCOMMONLib (events, event lists, packets).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESFCCOMMONLib
{
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    public enum EsfEventCategory : uint
    {
        EsfSceneObjectActivityEvent = 16
    }

    public enum EsfPerspectiveType : uint
    {
        EsfPerspectiveNone = 0,
        EsfPerspectiveSession = 1,
        EsfPerspectiveProject = 2
    }

    public enum EsfAFacility : uint
    {
        EsfAFacilityStation = 1,
        EsfAFacilityPV = 2
    }

    public interface IEsfAEvent
    {
        void EsfSetCategory(uint category);
        void EsfSetReason(uint reason);
        void EsfSetArgGUID(Guid arg);
        void EsfSetArgVARIANT(object arg);
        void EsfSetTimeStamp(_FILETIME time);
        uint EsfGetCategory();
        uint EsfGetReason();
        Guid EsfGetArgGUID();
        object EsfGetArgVARIANT();
        _FILETIME EsfGetTimeStamp();
        Guid EsfGetDomID();
    }

    [Guid("eb742206-d669-441d-a9a0-e8d975c9292a")]
    public interface IEsfAEventList
    {
        void EsfAddTail(IEsfAEvent evt);
        uint EsfGetHeadPosition();
        int EsfGetCount();
        IEsfAEvent EsfGetNext(ref uint position);
    }

    public interface IEsfAPacket
    {
        void EsfAdd(object element);
    }

    public class EsfCStdEvent : IEsfAEvent
    {
        private uint category;
        private uint reason;
        private Guid argGuid;
        private object argVariant;
        private _FILETIME timeStamp;
        private Guid domId;

        // an event the station sends: time stamped in UTC
        internal static EsfCStdEvent Create(uint category, uint reason, Guid domId, Guid argGuid, object argVariant, DateTime utc)
        {
            long time = utc.ToFileTimeUtc();
            EsfCStdEvent evt = new EsfCStdEvent { category = category, reason = reason, domId = domId, argGuid = argGuid, argVariant = argVariant };
            evt.timeStamp.dwHighDateTime = (uint)(time >> 32);
            evt.timeStamp.dwLowDateTime = (uint)(time & 0xffffffff);
            return evt;
        }

        public void EsfSetCategory(uint category) { this.category = category; }
        public void EsfSetReason(uint reason) { this.reason = reason; }
        public void EsfSetArgGUID(Guid arg) { argGuid = arg; }
        public void EsfSetArgVARIANT(object arg) { argVariant = arg; }
        public void EsfSetTimeStamp(_FILETIME time) { timeStamp = time; }
        public uint EsfGetCategory() { return category; }
        public uint EsfGetReason() { return reason; }
        public Guid EsfGetArgGUID() { return argGuid; }
        public object EsfGetArgVARIANT() { return argVariant; }
        public _FILETIME EsfGetTimeStamp() { return timeStamp; }
        public Guid EsfGetDomID() { return domId; }
    }

    public class EsfCStdEventList : IEsfAEventList
    {
        private readonly List<IEsfAEvent> events = new List<IEsfAEvent>();

        public void EsfAddTail(IEsfAEvent evt) { events.Add(evt); }

        // positions are 1-based; 0 means "no more events"
        public uint EsfGetHeadPosition() { return events.Count > 0 ? 1u : 0u; }

        public int EsfGetCount() { return events.Count; }

        public IEsfAEvent EsfGetNext(ref uint position)
        {
            IEsfAEvent evt = events[(int)position - 1];
            position = position < events.Count ? position + 1 : 0;
            return evt;
        }
    }

    // One packet class serves the three packet interfaces of the libraries, as the station's packet object does.
    public class EsfCStdPacket : IEsfAPacket, ESFCPROJECTOBJECTSLib.IEsfAPacket, ESFCSTATIONOBJECTSLib.IEsfAPacket
    {
        private readonly List<object> elements = new List<object>();

        internal static EsfCStdPacket Of(IEsfAEvent evt)
        {
            EsfCStdEventList list = new EsfCStdEventList();
            list.EsfAddTail(evt);
            EsfCStdPacket packet = new EsfCStdPacket();
            packet.EsfAdd(list);
            return packet;
        }

        public void EsfAdd(object element) { elements.Add(element); }

        public int EsfGetCount() { return elements.Count; }

        public object EsfGetAt(int index, ref Guid iid) { return Com.Query(elements[index], iid); }
    }

    // What COM does for the stand-in: interface queries by IID and failure HRESULTs.
    internal static class Com
    {
        internal const int E_NOINTERFACE = unchecked((int)0x80004002);
        internal const int E_INVALIDARG = unchecked((int)0x80070057);
        internal const int E_ACCESSDENIED = unchecked((int)0x80070005);
        internal const int DISP_E_TYPEMISMATCH = unchecked((int)0x80020005);

        internal static object Query(object target, Guid iid)
        {
            foreach (Type type in target.GetType().GetInterfaces())
            {
                if (type.GUID == iid)
                {
                    return target;
                }
            }
            throw new COMException("No such interface: " + iid, E_NOINTERFACE);
        }
    }
}
