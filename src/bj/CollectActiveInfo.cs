using ProtoBuf;

namespace bj
{
    /// <summary>
    /// State of the collection activity (see ActiveState).
    /// </summary>
    [ProtoContract]
    public class CollectActiveInfo : IExtensible
    {
        [ProtoMember(1)]
        public int state;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
