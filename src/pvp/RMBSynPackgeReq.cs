using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Resends a paid package whose confirmation did not arrive (command 100008).
    /// </summary>
    [ProtoContract]
    public class RMBSynPackgeReq : IExtensible
    {
        [ProtoMember(1)]
        public PackgeInfo packge_info;

        [ProtoMember(2)]
        public RMBStatisticsInfo statistics_info;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
