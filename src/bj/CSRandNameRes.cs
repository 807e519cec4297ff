using ProtoBuf;

namespace bj
{
    /// <summary>
    /// A suggested player name.
    /// </summary>
    [ProtoContract]
    public class CSRandNameRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public string Name = "";

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
