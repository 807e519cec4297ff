using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Asks for the player's weapon fragments (command 100034).
    /// </summary>
    [ProtoContract]
    public class GetGunDebrisReq : IExtensible
    {
        [ProtoMember(1)]
        public int uid;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
