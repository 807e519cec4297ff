using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Fragments taken in a plunder: the fragment id and the count.
    /// </summary>
    [ProtoContract]
    public class RobInfo : IExtensible
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int num;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
