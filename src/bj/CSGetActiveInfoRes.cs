using ProtoBuf;

namespace bj
{
    /// <summary>
    /// State of the asked activity.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveInfoRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public PvpRankActiveInfo pvp_rank_info;

        [ProtoMember(3)]
        public int newest_active_id;

        [ProtoMember(4)]
        public int active_type;

        [ProtoMember(5)]
        public CollectActiveInfo collect_info;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
