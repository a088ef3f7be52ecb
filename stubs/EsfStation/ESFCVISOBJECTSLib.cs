// Stands in for the station's COM interop libraries: ESFCVISOBJECTSLib (vis projects and their lock).
using System;
using System.Runtime.InteropServices;
using ESFCSTATIONOBJECTSLib;

namespace ESFCVISOBJECTSLib
{
    // the domain info of a domain that is a vis project
    public class EsfCVisProjectInfo : IEsfADomInfo
    {
        private readonly Guid id;
        private readonly string name;

        internal EsfCVisProjectInfo(Guid id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public Guid EsfGetID() { return id; }

        public string EsfGetName() { return name; }
    }

    [Guid("c73faba8-e658-4b28-9d56-47c42e7aa292")]
    public interface ISeltetecAVisProjectAccess
    {
        void SeltetecLock(Guid site, uint wait, out uint locked);
        void SeltetecUnlock(Guid site, uint wait, out uint locked);
    }
}
