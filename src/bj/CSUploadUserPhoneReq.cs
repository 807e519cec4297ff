/*
 * Protobuf-net serializes this into the body of the package envelope, and the ProtoMember numbers
 * are the wire tags; phone_num and reward_info start as empty strings rather than null when left
 * unset.
 */
using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Phone number left for an activity prize (command 1023).
    /// </summary>
    [ProtoContract]
    public class CSUploadUserPhoneReq : IExtensible
    {
        [ProtoMember(1)]
        public string phone_num = "";

        [ProtoMember(2)]
        public int active_type;

        [ProtoMember(3)]
        public int active_id;

        [ProtoMember(4)]
        public string reward_info = "";

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
