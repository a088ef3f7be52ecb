// Stands in for the station's COM interop libraries: ESFCPVOBJECTSLib (process values).
using System;
using System.Runtime.InteropServices;

namespace ESFCPVOBJECTSLib
{
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    public enum EsfAEventPV : uint
    {
        EsfAPVValueChange = 1,
        EsfAPVValueResponse = 2,
        EsfAPVValueResponseFromCache = 3,
        EsfAPVArchiveResponse = 4
    }

    [Guid("79b28f28-2d49-48c0-856a-920961799fda")]
    public interface IEsfAPVValue
    {
        object EsfGetValue();
        _FILETIME EsfGetTimestamp();
    }

    // a value of a data point with the UTC time it got it
    public class EsfCPVValue : IEsfAPVValue
    {
        private readonly object value;
        private _FILETIME timestamp;

        internal EsfCPVValue(object value, DateTime utc)
        {
            long time = utc.ToFileTimeUtc();
            this.value = value;
            timestamp.dwHighDateTime = (uint)(time >> 32);
            timestamp.dwLowDateTime = (uint)(time & 0xffffffff);
        }

        public object EsfGetValue() { return value; }

        public _FILETIME EsfGetTimestamp() { return timestamp; }
    }
}
