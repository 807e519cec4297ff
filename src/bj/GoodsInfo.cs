using ProtoBuf;

namespace bj
{
    /// <summary>
    /// One reward of an activity; type 9 is a real product.
    /// </summary>
    [ProtoContract]
    public class GoodsInfo : IExtensible
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int id;

        [ProtoMember(3)]
        public int num;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
