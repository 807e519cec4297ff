using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Reports a package paid through the billing SDK (command 100012).
    /// </summary>
    [ProtoContract]
    public class RMBPaySuccessReq : IExtensible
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
