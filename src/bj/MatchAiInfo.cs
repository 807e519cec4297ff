/*
 * Decodes one AI fighter of a match with protobuf-net; each ProtoMember number is the field's wire
 * tag and must match the server's message.
 */
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// An AI fighter of a match (PVPData.AiInfo as the server sends it).
    /// </summary>
    [ProtoContract]
    public class MatchAiInfo : IExtensible
    {
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public double hp;

        [ProtoMember(3)]
        public double defend;

        [ProtoMember(4)]
        public double hurt;

        [ProtoMember(5)]
        public int level;

        [ProtoMember(6)]
        public int ai_ID;

        [ProtoMember(7)]
        public int weapon_id;

        private IExtension m_extensionObject;

        /// <summary>
        /// Fields with unknown tags are kept in the lazily created extension object, so they
        /// survive re-serialisation.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
