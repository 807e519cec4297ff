using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Common head of every package: the command and who sends it.
    /// </summary>
    [ProtoContract]
    public class CSPkgHead : IExtensible
    {
        /// <summary>Command number; a reply carries the command it answers.</summary>
        [ProtoMember(1)]
        public uint CmdID;

        [ProtoMember(2)]
        public int os;

        [ProtoMember(3)]
        public string gameversion = "";

        [ProtoMember(4)]
        public int chan_merchant;

        [ProtoMember(5)]
        public uint timestamp;

        [ProtoMember(6)]
        public string device_id = "";

        [ProtoMember(7)]
        public uint uid;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
