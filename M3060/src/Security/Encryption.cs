using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace M3060.Security
{
    /// <summary>
    /// Encrypts and decrypts strings using single DES.
    /// </summary>
    public class Encryption
    {
        // This component performs a single DES encryption. All the methods 
        // deal with strings.
        // Placeholder key and IV: replace with the real values.
        private static byte[] desKey = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
        private static byte[] desIV = { 0x10, 0x32, 0x54, 0x76, 0x98, 0xBA, 0xDC, 0xFE };

        public static string Encrypt(string data)
        {
            // this converts a string to byte array           
            byte[] sourceBytes = Encoding.UTF8.GetBytes(data);

            // this stream will serve as our source of bytes to encrypt
            MemoryStream sourceStream = new MemoryStream(sourceBytes);

            // this provider will perform the encryption
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            ICryptoTransform desTransform = desProvider.CreateEncryptor(desKey, desIV);

            // do the encryption by creating a crypto stream that will
            // encypt bytes as you read them out of it
            CryptoStream cryptoStream = new CryptoStream(
                sourceStream,
                desTransform,
                CryptoStreamMode.Read);

            // get all the encrypted bytes
            byte[] encryptedBytes = new byte[desProvider.BlockSize];
            MemoryStream encryptedStream = new MemoryStream();
            int count = 0;
            int offset = 0;

            try
            {
                // read block by block until the crypto stream is exhausted
                do
                {
                    count = cryptoStream.Read(encryptedBytes, 0, desProvider.BlockSize);
                    if (count != 0)
                    {
                        encryptedStream.Write(encryptedBytes, 0, count);
                        offset += count;
                    }
                } while (count > 0);
            }
            finally
            {
                // release the stream, transform and provider, also when a read throws
                // (Close then throws again, for the same bad block)
                try
                {
                    cryptoStream.Close();
                }
                finally
                {
                    desTransform.Dispose();
                    desProvider.Clear();
                }
            }

            // ... and return a Base 64 encoded string to the caller
            return Convert.ToBase64String(encryptedStream.ToArray(), 0, offset);
        }

        public static string Decrypt(string base64_encrypted_string)
        {
            // this converts the Base64 encoded string to a byte array
            byte[] sourceBytes = Convert.FromBase64String(base64_encrypted_string);

            // put those bytes into a stream
            MemoryStream sourceStream = new MemoryStream(sourceBytes);

            // this will do the actual decryption
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            ICryptoTransform desTransform = desProvider.CreateDecryptor(desKey, desIV);

            // create a crypto stream, which will decrypt the bytes as soon as you
            // read them out of the stream
            CryptoStream cryptoStream = new CryptoStream(
                sourceStream,
                desTransform,
                CryptoStreamMode.Read);

            // get the decrypted bytes
            byte[] decryptedBytes = new byte[desProvider.BlockSize];
            MemoryStream decryptedStream = new MemoryStream();
            int count = 0;
            int offset = 0;

            try
            {
                // read block by block until the crypto stream is exhausted
                do
                {
                    count = cryptoStream.Read(decryptedBytes, 0, desProvider.BlockSize);
                    if (count != 0)
                    {
                        decryptedStream.Write(decryptedBytes, 0, count);
                        offset += count;
                    }
                } while (count > 0);
            }
            finally
            {
                // release the stream, transform and provider, also when a read throws
                // (Close then throws again, for the same bad block)
                try
                {
                    cryptoStream.Close();
                }
                finally
                {
                    desTransform.Dispose();
                    desProvider.Clear();
                }
            }

            // convert the decrypted bytes to a string and return it
            return Encoding.UTF8.GetString(decryptedStream.ToArray(), 0, offset);
        }
    }
}
