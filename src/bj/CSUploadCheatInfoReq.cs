using ProtoBuf;

namespace bj
{
    /// <summary>
    /// The player's values before a ranked PVP match (command 1011); the server checks them and
    /// answers the match.
    /// </summary>
    [ProtoContract]
    public class CSUploadCheatInfoReq : IExtensible
    {
        [ProtoMember(1)]
        public int power;

        [ProtoMember(2)]
        public float hp;

        [ProtoMember(3)]
        public int level;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
