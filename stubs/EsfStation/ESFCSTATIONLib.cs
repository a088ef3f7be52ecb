// Stands in for the station's COM interop libraries: ESFCSTATIONLib (station user, station, domains manager,
// authorised users, alarms, configuration handler). The station itself is EsfCStation.
using System;
using System.Runtime.InteropServices;
using ESFCSTATIONOBJECTSLib;

namespace ESFCSTATIONLib
{
    public struct EsfAuthUserRecord
    {
        public string bstrName;
        public string bstrPassword;
    }

    public struct EsfStationAlarmState
    {
        public int bOn;
    }

    public interface IEsfAUser
    {
        Guid EsfGetID();
        uint EsfAddEventListener(IEsfAPacketListener listener);
        void EsfDelEventListener(uint cookie);
        object EsfQueryService(ref Guid iid);
    }

    [Guid("e8b1cd58-6c0d-4a03-8d71-2ddbe0982693")]
    public interface IEsfAStationsMgr
    {
        IEsfAStation EsfGetLocalStation();
    }

    public interface IEsfAStation
    {
        IEsfAStationDomsMgr EsfGetDomsMgr();
        object EsfQueryService(ref Guid iid);
    }

    public interface IEsfAStationDomsMgr
    {
        IEsfAPacket EsfGetDomInfos();
        IEsfADomCtlr EsfGetDomCtlr(Guid domId);
        void EsfActivateDom(Guid domId, int activate);
    }

    [Guid("c4e008c2-bc01-46f4-afb6-c09a58021374")]
    public interface IEsfAStationLog
    {
    }

    public interface IEsfAAuthUsersDataMgr
    {
        uint EsfGetUsersCount();
        uint EsfGetUsersList(uint count, EsfAuthUserRecord[] records);
    }

    [Guid("a1b5e847-5dd0-41d4-8841-ddd2e9c70ea2")]
    public interface IEsfAStationAlarmMgr
    {
        int EsfGetAlarmState(Guid domId, Guid alarmId, ref EsfStationAlarmState state);
    }

    // a user session on the local station; its listeners get the station's packets (alarms)
    public class EsfCStationUser : IEsfAUser, IEsfAStationsMgr
    {
        private readonly Guid id = Guid.NewGuid();

        public EsfCStationUser()
        {
            EsfCStation.GetLocal().AddUser(id);
        }

        public Guid EsfGetID() { return id; }

        public uint EsfAddEventListener(IEsfAPacketListener listener) { return EsfCStation.GetLocal().AddListener(listener); }

        public void EsfDelEventListener(uint cookie) { EsfCStation.GetLocal().RemoveListener(cookie); }

        public object EsfQueryService(ref Guid iid) { return ESFCCOMMONLib.Com.Query(this, iid); }

        public IEsfAStation EsfGetLocalStation() { return EsfCStation.GetLocal(); }
    }

    // hands a configuration (JSON) to the station
    public class EsfCStdConfigHandler
    {
        public void EsfSetConfiguration(int kind, string configuration)
        {
            EsfCStation.GetLocal().SetConfiguration(kind, configuration);
        }
    }
}
