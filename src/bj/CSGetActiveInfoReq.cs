using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Asks for the state of an activity (command 1019).
    /// </summary>
    [ProtoContract]
    public class CSGetActiveInfoReq : IExtensible
    {
        [ProtoMember(1)]
        public int active_type;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
