using System.Collections.Generic;
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// The match: the AI fighters in the order of the PVP level data, and whether their values
    /// are factors of the player's (a coefficient match).
    /// </summary>
    [ProtoContract]
    public class CSUploadCheatInfoRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public bool is_coe_match;

        [ProtoMember(3)]
        public List<MatchAiInfo> ai_list = new List<MatchAiInfo>();

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
