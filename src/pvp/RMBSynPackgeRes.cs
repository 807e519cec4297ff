/*
 * Decodes the answer to a resent package payment: a status code and the returned package details.
 */
using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Answer to RMBSynPackgeReq.
    /// </summary>
    [ProtoContract]
    public class RMBSynPackgeRes : IExtensible
    {
        /// <summary>0 on success.</summary>
        [ProtoMember(1)]
        public int status;

        /// <summary>
        /// Stays null when the reply has no tag 2, so check it before reading.
        /// </summary>
        [ProtoMember(2)]
        public PackgeInfo packge_info;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
