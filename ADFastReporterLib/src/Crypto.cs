/*
 * Symmetric string encryption used to store passwords. Text is UTF-8 encoded, encrypted with
 * Rijndael using the 32-byte key and 16-byte vector, and returned as Base64; Decrypt reverses each
 * step. Each public call builds a fresh transform, stores it in a static field, and then calls the
 * private overload that reads that field.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace ADFastReporterLib
{
    public class Crypto
    {
        /// <summary>
        /// Shared across calls: the private Encrypt and Decrypt use whatever the last public call
        /// stored, so they must only be reached through those public methods.
        /// </summary>
        static ICryptoTransform encryptor;
        static ICryptoTransform decryptor;

        static UTF8Encoding encoder;

        // Placeholder values; supply the deployment's own key and vector.
        static private byte[] key = new byte[32];
        static private byte[] vector = new byte[16];

        public static String Encrypt(String unencrypted)
        {
            encoder = new UTF8Encoding();
            encryptor = new RijndaelManaged().CreateEncryptor(key, vector);

            // Null and empty strings are returned unchanged, so they round-trip through Decrypt as
            // they are.
            if (unencrypted != null && unencrypted != String.Empty)
            {
                return Convert.ToBase64String(Encrypt(encoder.GetBytes(unencrypted)));
            }
            return unencrypted;
        }

        public static String Decrypt(String encrypted)
        {
            encoder = new UTF8Encoding();
            decryptor = new RijndaelManaged().CreateDecryptor(key, vector);

            if (encrypted != null && encrypted != String.Empty)
            {
                return encoder.GetString(Decrypt(Convert.FromBase64String(encrypted)));
            }
            return encrypted;
        }

        private static byte[] Encrypt(byte[] buffer)
        {
            return Transform(buffer, encryptor);
        }

        private static byte[] Decrypt(byte[] buffer)
        {
            return Transform(buffer, decryptor);
        }

        /// <summary>
        /// Disposing the CryptoStream writes the final padded block, so the array is read only
        /// after the using block ends. With the default PKCS7 padding, a 5-byte input becomes 16
        /// bytes, or 24 Base64 characters.
        /// </summary>
        protected static byte[] Transform(byte[] buffer, ICryptoTransform transform)
        {
            MemoryStream stream = new MemoryStream();

            using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
            }
            return stream.ToArray();            
        }
    }
}
