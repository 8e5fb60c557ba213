using System.Security.Cryptography;
using System.Text;

// The backup's encoding: AES-128 (CBC, PKCS7) with a fixed key and zero IV.
public static class Encrypt
{
    static readonly byte[] Key = Encoding.ASCII.GetBytes("SaveDataBackupK1");
    static readonly byte[] IV = new byte[16];

    static Aes Create()
    {
        Aes aes = Aes.Create();
        aes.Key = Key;
        return aes;
    }

    public static byte[] EncryptByteArray(byte[] data) { using (Aes aes = Create()) return aes.EncryptCbc(data, IV); }
    public static byte[] DecryptByteArray(byte[] data) { using (Aes aes = Create()) return aes.DecryptCbc(data, IV); }
}
