/*
 * Decodes one ranking entry with protobuf-net, matching fields by the ProtoMember tag numbers.
 */
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// One place of a ranking.
    /// </summary>
    [ProtoContract]
    public class RankInfo : IExtensible
    {
        /// <summary>
        /// Starts empty, so an entry sent without a name reads as empty instead of null.
        /// </summary>
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public int score;

        [ProtoMember(3)]
        public int rank;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
