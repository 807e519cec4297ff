/*
 * Protobuf-net serializes this into the body of the package envelope, and each ProtoMember number
 * is the field's wire tag, so renumbering one changes what the server reads.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Result of a PVP fight (command 1013).
    /// </summary>
    [ProtoContract]
    public class CSEndFightReq : IExtensible
    {
        [ProtoMember(1)]
        public bool is_victory;

        [ProtoMember(2)]
        public int reason;

        /// <summary>Kills and deaths, e.g. "2 : 3".</summary>
        [ProtoMember(3)]
        public string score = "";

        [ProtoMember(4)]
        public bool is_MVP;

        /// <summary>
        /// Both AI id lists start empty rather than null, so a side with no AI fighters serializes
        /// as no entries.
        /// </summary>
        [ProtoMember(5)]
        public List<int> enemy_ai_id = new List<int>();

        [ProtoMember(6)]
        public List<int> friend_ai_id = new List<int>();

        [ProtoMember(7)]
        public string scene_name = "";

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
