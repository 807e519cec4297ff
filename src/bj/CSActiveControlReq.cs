using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Asks whether the spring activity runs (command 1021).
    /// </summary>
    [ProtoContract]
    public class CSActiveControlReq : IExtensible
    {
        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
