using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Points of the fight and the player's new total.
    /// </summary>
    [ProtoContract]
    public class CSEndFightRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int total_score;

        [ProtoMember(3)]
        public int score;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
