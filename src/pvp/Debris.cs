using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Fragments of one weapon: the fragment id and the count.
    /// </summary>
    [ProtoContract]
    public class Debris : IExtensible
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
