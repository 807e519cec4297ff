using System.Collections.Generic;
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// The player's own place and the asked places of the ranking.
    /// </summary>
    [ProtoContract]
    public class CSQueryRankRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public RankInfo my_rank;

        [ProtoMember(3)]
        public List<RankInfo> query_rank_list = new List<RankInfo>();

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
