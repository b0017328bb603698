/*
 * Data contract naming an agent and the ids of entities it lost; EntitiesId stays null until a
 * caller assigns it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    [DataContract]
    public class EntityLostEventArgs : System.EventArgs
    {
        [DataMember]
        public Guid AgentId { get; set; }
        [DataMember]
        public List<Guid> EntitiesId { get; set; }
    }
}
