// Stands in for the station's COM interop libraries: ESFCSTATIONOBJECTSLib (station packets, domain controllers).
using System;
using System.Runtime.InteropServices;

namespace ESFCSTATIONOBJECTSLib
{
    public enum EsfAStaEvent : uint
    {
        EsfAStaAlarmStateCreated = 1,
        EsfAStaAlarmStateChanged = 2
    }

    public interface IEsfAPacket
    {
        int EsfGetCount();
        object EsfGetAt(int index, ref Guid iid);
    }

    public interface IEsfAPacketListener
    {
        void EsfOnPacket(IEsfAPacket packet);
    }

    public interface ISeltetecADomCtlr
    {
        object SeltetecQueryService(Guid userId, ref Guid iid);
    }

    public interface IEsfADomCtlr : ISeltetecADomCtlr
    {
        object EsfQueryService(Guid userId, ref Guid iid);
    }

    [Guid("759cfc9c-c9f7-4b73-ab65-60122b456bc4")]
    public interface IEsfADomInfo
    {
        Guid EsfGetID();
        string EsfGetName();
    }

    [Guid("d768ee62-ece4-4837-8b5b-ad05f65b8ea6")]
    public interface IEsfADomSvcInfo
    {
        string EsfGetDomPath();
        IEsfADomInfo EsfGetDomInfo();
    }
}
