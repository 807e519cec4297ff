/*
 * Holds the payment totals that travel as a nested protobuf-net message inside the package payment
 * requests.
 */
using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Payment totals sent with a package.
    /// </summary>
    [ProtoContract]
    public class RMBStatisticsInfo : IExtensible
    {
        /// <summary>
        /// Both text fields start empty, so a message without them reads as empty strings, not
        /// null.
        /// </summary>
        [ProtoMember(1)]
        public string etatistics_uid = "";

        [ProtoMember(2)]
        public string pay_platform_type = "";

        [ProtoMember(3)]
        public uint total_money;

        [ProtoMember(4)]
        public uint cur_money;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
