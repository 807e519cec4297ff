using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Asks for the places start..end of a ranking (command 1007).
    /// </summary>
    [ProtoContract]
    public class CSQueryRankReq : IExtensible
    {
        [ProtoMember(1)]
        public int rank_type;

        [ProtoMember(2)]
        public int start;

        [ProtoMember(3)]
        public int end;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
