/*
 * Data holder for one alarm's active flag and its two identifiers, which Newtonsoft.Json reads and
 * writes under the keys "domID", "itemID" and "active".
 */
using Newtonsoft.Json;
using System;

namespace GaldaVio.Model
{
    public class ExportableAlarm
    {
        private Guid domId;
        private Guid itemId;
        private bool active;

        public ExportableAlarm()
        {
        }

        [JsonProperty("domID")]
        public Guid DomId { get => domId; set => domId = value; }
        [JsonProperty("itemID")]
        public Guid ItemId { get => itemId; set => itemId = value; }
        [JsonProperty("active")]
        public bool Active { get => active; set => active = value; }
    }
}
