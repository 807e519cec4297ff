using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// A bought package: its id, count, the player's buy count and money type.
    /// </summary>
    [ProtoContract]
    public class PackgeInfo : IExtensible
    {
        [ProtoMember(1)]
        public uint packge_ID;

        [ProtoMember(2)]
        public uint packge_num;

        [ProtoMember(3)]
        public uint cur_buy_num;

        [ProtoMember(4)]
        public uint money_type;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
