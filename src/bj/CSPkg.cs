using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Envelope of every protobuf request and reply: the head and the message itself, serialized and
    /// Base64-encoded.
    /// </summary>
    [ProtoContract]
    public class CSPkg : IExtensible
    {
        [ProtoMember(1)]
        public CSPkgHead Head;

        [ProtoMember(2)]
        public string Body = "";

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
