using ProtoBuf;

namespace bj
{
    /// <summary>
    /// Server time as whole seconds since the Unix epoch.
    /// </summary>
    [ProtoContract]
    public class GetServerTimeRes : IExtensible
    {
        /// <summary>0 on success, otherwise the error the game shows.</summary>
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public uint cur_timestamp_ins;

        private IExtension m_extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref m_extensionObject, createIfMissing);
        }
    }
}
