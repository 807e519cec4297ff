using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Asks how often the player bought a package (command 100026).
    /// </summary>
    [ProtoContract]
    public class QueryPackgeBuyNumReq : IExtensible
    {
        [ProtoMember(1)]
        public int packge_id;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
