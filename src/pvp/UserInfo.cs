using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// A PVP fighter as the server describes it.
    /// </summary>
    [ProtoContract]
    public class UserInfo : IExtensible
    {
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public int honor;

        [ProtoMember(3)]
        public int score;

        [ProtoMember(4)]
        public int attack;

        [ProtoMember(5)]
        public int defend;

        [ProtoMember(6)]
        public int power;

        [ProtoMember(7)]
        public int rank;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
