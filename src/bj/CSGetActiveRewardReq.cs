/*
 * Carries one activity, named by its type and id, as protobuf fields 1 and 2; the extension object
 * keeps any fields this contract does not declare.
 */
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Asks for the rewards of an activity (command 1025).
    /// </summary>
    [ProtoContract]
    public class CSGetActiveRewardReq : IExtensible
    {
        [ProtoMember(1)]
        public int active_type;

        [ProtoMember(2)]
        public int active_id;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
