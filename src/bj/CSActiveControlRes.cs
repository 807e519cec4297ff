using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Answer to CSActiveControlReq: RetCode 0 when the activity runs.
    /// </summary>
    [ProtoContract]
    public class CSActiveControlRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
