using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Asks for the server's current time (command 1015).
    /// </summary>
    [ProtoContract]
    public class GetServerTimeReq : IExtensible
    {
        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
