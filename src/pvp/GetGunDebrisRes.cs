/*
 * Decodes the reply listing the player's weapon fragments; Debris entries arrive under repeated
 * tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// The player's weapon fragments.
    /// </summary>
    [ProtoContract]
    public class GetGunDebrisRes : IExtensible
    {
        /// <summary>0 on success.</summary>
        [ProtoMember(1)]
        public int status;

        /// <summary>
        /// Starts empty, so a reply carrying no fragments gives an empty list rather than null.
        /// </summary>
        [ProtoMember(2)]
        public List<Debris> debris_list = new List<Debris>();

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
