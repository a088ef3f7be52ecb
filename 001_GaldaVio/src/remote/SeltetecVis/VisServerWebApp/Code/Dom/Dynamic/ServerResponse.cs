/*
 * Pairs a uint packet id with a list of ClientDomOperation objects; the parameterless constructor
 * gives id 0 and a new empty list.
 */
using System.Collections.Generic;

namespace GaldaVio.Dom.Dynamic
{
    public class ServerResponse
    {
        private uint packetId;
        private IList<ClientDomOperation> domOps;

        internal ServerResponse()
            : this(0u, new List<ClientDomOperation>())
        {
        }

        internal ServerResponse(uint packetId)
            : this(packetId, new List<ClientDomOperation>())
        {
        }

        internal ServerResponse(uint packetId, IList<ClientDomOperation> domOps)
        {
            SPacketId = packetId;
            // The list passed in is stored by reference, so the caller and this response share it.
            DomOps = domOps;
        }

        public uint SPacketId
        {
            get { return packetId; }
            set { packetId = value; }
        }

        public IList<ClientDomOperation> DomOps
        {
            get { return domOps; }
            set { domOps = value; }
        }
    }
}
