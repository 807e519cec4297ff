/*
 * Decodes the reply to a package buy-count query, with the status in tag 1 and each PackgeInfo
 * appended from repeated tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    /// <summary>
    /// Buy counts of the asked package.
    /// </summary>
    [ProtoContract]
    public class QueryPackgeBuyNumRes : IExtensible
    {
        /// <summary>0 on success.</summary>
        [ProtoMember(1)]
        public int status;

        /// <summary>
        /// Starts empty, so callers can iterate it without a null check.
        /// </summary>
        [ProtoMember(2)]
        public List<PackgeInfo> packge_info_list = new List<PackgeInfo>();

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
