// Stands in for the station's COM interop libraries: ESFCFP1SCENEOBJLib (scene objects of the object store).
using System;
using ESFCPROJECTOBJECTSLib;

namespace ESFCFP1SCENEOBJLib
{
    public struct ESFB_FP1SCENE_CHRef
    {
        public Guid gidDom;
        public Guid gidItem;
        public Guid gidDomRM;
        public Guid gidItemRM;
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
        public ushort wChEnable;
        public object varMinValue;
        public object varMaxValue;
        public object varSceneValue;
    }

    public interface IESFB_FP1SCENE
    {
        uint SeltetecGetCHRefCount();
        void SeltetecGetCHRefTable(uint count, ESFB_FP1SCENE_CHRef[] table);
        void SeltetecSetCHRefTable(uint count, ESFB_FP1SCENE_CHRef[] table);
        void SeltetecGetSendDP(out Guid dom, out Guid item, out uint channel);
    }

    // a scene: its channel references and the data point that sends it
    public class ESFB_FP1SCENE : IESFB_FP1SCENE, IPersistStreamInit
    {
        private ESFB_FP1SCENE_CHRef[] table;
        private readonly Guid sendDom;
        private readonly Guid sendItem;
        private readonly uint sendChannel;

        internal ESFB_FP1SCENE(ESFB_FP1SCENE_CHRef[] table, Guid sendDom, Guid sendItem, uint sendChannel)
        {
            this.table = table;
            this.sendDom = sendDom;
            this.sendItem = sendItem;
            this.sendChannel = sendChannel;
        }

        internal ESFB_FP1SCENE Copy()
        {
            return new ESFB_FP1SCENE((ESFB_FP1SCENE_CHRef[])table.Clone(), sendDom, sendItem, sendChannel);
        }

        public uint SeltetecGetCHRefCount() { return (uint)table.Length; }

        public void SeltetecGetCHRefTable(uint count, ESFB_FP1SCENE_CHRef[] table)
        {
            Array.Copy(this.table, table, Math.Min(count, this.table.Length));
        }

        public void SeltetecSetCHRefTable(uint count, ESFB_FP1SCENE_CHRef[] table)
        {
            this.table = new ESFB_FP1SCENE_CHRef[count];
            Array.Copy(table, this.table, count);
        }

        public void SeltetecGetSendDP(out Guid dom, out Guid item, out uint channel)
        {
            dom = sendDom;
            item = sendItem;
            channel = sendChannel;
        }
    }
}
