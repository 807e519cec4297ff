using System.IO;
using ProtoBuf;

namespace Network
{
    /// <summary>
    /// Protobuf encoding of the messages the game and its server exchange.
    /// </summary>
    public static class PackCodec
    {
        /// <summary>
        /// Encodes a message by its runtime type, so a message passed as IExtensible keeps its
        /// fields.
        /// </summary>
        public static byte[] Serialize(object msg)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, msg);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decodes a message; null when there is no data (a failed request) or the data is not a
        /// T, which the callers report as error -2.
        /// </summary>
        public static T Deserialize<T>(byte[] data) where T : class
        {
            if (data == null)
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                {
                    return Serializer.Deserialize<T>(stream);
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
