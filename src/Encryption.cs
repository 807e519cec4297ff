using System.Security.Cryptography;

/// <summary>
/// Encoding of every HTTP body between the game and its servers: AES-128 in CBC mode with PKCS7
/// padding under a key both ends hold. Decrypt answers null for data that is no whole cipher
/// text, such as the time server's plain reply, so the callers can fall back to the plain text.
/// </summary>
public class Encryption
{
    private static readonly byte[] m_key =
    {
        0x62, 0x6A, 0x2E, 0x66, 0x70, 0x73, 0x2E, 0x70, 0x61, 0x63, 0x6B, 0x61, 0x67, 0x65, 0x2E, 0x31
    };
    private static readonly byte[] m_iv =
    {
        0x31, 0x2E, 0x65, 0x67, 0x61, 0x6B, 0x63, 0x61, 0x70, 0x2E, 0x73, 0x70, 0x66, 0x2E, 0x6A, 0x62
    };

    public byte[] Encrypt(byte[] data)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = m_key;
            return aes.EncryptCbc(data, m_iv, PaddingMode.PKCS7);
        }
    }

    public byte[] Decrypt(byte[] data)
    {
        if (data == null || data.Length == 0 || data.Length % 16 != 0)
        {
            return null;
        }
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                return aes.DecryptCbc(data, m_iv, PaddingMode.PKCS7);
            }
        }
        catch (CryptographicException)
        {
            return null;
        }
    }
}
