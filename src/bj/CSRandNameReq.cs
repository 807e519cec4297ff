using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Asks for a suggested player name (command 1001).
    /// </summary>
    [ProtoContract]
    public class CSRandNameReq : IExtensible
    {
        [ProtoMember(1)]
        public int Sex;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
