using System.Collections.Generic;
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Rewards of an activity and the player's place in it.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveRewardRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<GoodsInfo> reward_list = new List<GoodsInfo>();

        [ProtoMember(3)]
        public int rank_num;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
