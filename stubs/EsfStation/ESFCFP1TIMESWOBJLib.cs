// Stands in for the station's COM interop libraries: ESFCFP1TIMESWOBJLib (time-switch objects of the object store).
using System;
using ESFCPROJECTOBJECTSLib;

namespace ESFCFP1TIMESWOBJLib
{
    public enum ESFB_FAPTSG_WeekCmdType_Enum : ushort
    {
        ESFB_FAPTSG_WEEKCMD_FIXEDTIME = 0,
        ESFB_FAPTSG_WEEKCMD_TIMER_BEFORESUNRISE = 1,
        ESFB_FAPTSG_WEEKCMD_TIMER_AFTERSUNSET = 2
    }

    public struct ESFB_FAPTS_DPRef
    {
        public Guid gidDom;
        public Guid gidItem;
        public ushort wChannel;
        public string bstrName;
        public string bstrAltName;
        public string bstrDescr;
        public string bstrUnit;
        public string bstrUnit0;
        public string bstrUnit1;
        public ushort wReserve2;
        public ushort wDpType;
        public ushort wPrecision;
        public object varMinValue;
        public object varMaxValue;
    }

    public struct ESFB_FAPTSG_WeekCmd
    {
        public Guid gidDom;
        public Guid gidItem;
        public ushort wType;
        public ushort wActive;
        public ushort wDayBits;
        public ushort wHours;
        public ushort wMinutes;
        public ushort wSeconds;
        public ushort wNotAfter_Active;
        public ushort wNotAfter_Hour;
        public ushort wNotAfter_Minute;
        public ushort wNotAfter_Second;
        public ushort wNotBefore_Active;
        public ushort wNotBefore_Hour;
        public ushort wNotBefore_Minute;
        public ushort wNotBefore_Second;
        public object varValue;
        public object varDelay;
        public object varRandomOffset;
    }

    public interface IESFB_FAPTSG
    {
        uint SeltetecGetDPRefCount();
        void SeltetecGetDPRefTable(uint count, ESFB_FAPTS_DPRef[] table);
        uint SeltetecGetWeekCmdsCount();
        void SeltetecGetWeekCmds(uint count, ESFB_FAPTSG_WeekCmd[] commands);
        void SeltetecSetWeekCmds(uint count, ESFB_FAPTSG_WeekCmd[] commands);
        void SeltetecSetLocation(float longitude, float latitude);
    }

    // a time switch (astro gate): the data points it switches, its week commands and its location
    public class ESFB_FAPTSG : IESFB_FAPTSG, IPersistStreamInit
    {
        private readonly ESFB_FAPTS_DPRef[] dpRefs;
        private ESFB_FAPTSG_WeekCmd[] weekCmds;
        private float longitude;
        private float latitude;

        internal ESFB_FAPTSG(ESFB_FAPTS_DPRef[] dpRefs, ESFB_FAPTSG_WeekCmd[] weekCmds)
        {
            this.dpRefs = dpRefs;
            this.weekCmds = weekCmds;
        }

        internal ESFB_FAPTSG Copy()
        {
            return new ESFB_FAPTSG(dpRefs, (ESFB_FAPTSG_WeekCmd[])weekCmds.Clone()) { longitude = longitude, latitude = latitude };
        }

        public uint SeltetecGetDPRefCount() { return (uint)dpRefs.Length; }

        public void SeltetecGetDPRefTable(uint count, ESFB_FAPTS_DPRef[] table)
        {
            Array.Copy(dpRefs, table, Math.Min(count, dpRefs.Length));
        }

        public uint SeltetecGetWeekCmdsCount() { return (uint)weekCmds.Length; }

        public void SeltetecGetWeekCmds(uint count, ESFB_FAPTSG_WeekCmd[] commands)
        {
            Array.Copy(weekCmds, commands, Math.Min(count, weekCmds.Length));
        }

        public void SeltetecSetWeekCmds(uint count, ESFB_FAPTSG_WeekCmd[] commands)
        {
            weekCmds = new ESFB_FAPTSG_WeekCmd[count];
            Array.Copy(commands, weekCmds, count);
        }

        public void SeltetecSetLocation(float longitude, float latitude)
        {
            this.longitude = longitude;
            this.latitude = latitude;
        }
    }
}
