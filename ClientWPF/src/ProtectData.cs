/*
 * Encrypts and decrypts byte arrays with Windows DPAPI bound to the current user, adding the bytes
 * of one fixed GUID as entropy, so decryption needs that same GUID. Unprotect returns its input
 * unchanged when it is null, shorter than 51 bytes, or fails to decrypt.
 */
using MessagesPCL;
using PAClientShared;
using System;
using System.Security.Cryptography;

namespace ClientWPF
{
    public class ProtectData : IProtectData
    {
        private static IPALog m_log;

        private static IPALog log
        {
            get
            {
                if (m_log == null)
                {
                    m_log = Logging.GetClassLogger("");
                }
                return m_log;
            }
        }

        public byte[] Protect(byte[] toProtect)
        {
            try
            {
                var dataProtectGuid = Guid.Parse("68E8A92D-8884-4EA4-822A-7B07F1A61565");
                var entropy = dataProtectGuid.ToByteArray();

                // CurrentUser scope means only the same Windows account can decrypt the result. A
                // failure is logged and rethrown.
                return ProtectedData.Protect(toProtect, entropy, DataProtectionScope.CurrentUser);

            }
            catch (CryptographicException ex)
            {
                EH.StdLogException(log, ex);
                throw ex;
            }

        }
        public byte[] Unprotect(byte[] encrypted)
        {
            if (encrypted == null || encrypted.Length < 51) // magic number: the port 'smallest' cipher is 51 random salt bytes
            {
                return encrypted; // just return it direct, it's not encrypted
            }
            else
            {
                try
                {
                    var dataProtectGuid = Guid.Parse("68E8A92D-8884-4EA4-822A-7B07F1A61565");
                    var entropy = dataProtectGuid.ToByteArray();
                    // Any CryptographicException, such as for data protected by another account or
                    // with other entropy, returns the input bytes rather than plaintext.
                    return ProtectedData.Unprotect(encrypted, entropy, DataProtectionScope.CurrentUser);
                }
                catch (CryptographicException)
                {
                    return encrypted; // see previous comment, maybe just return it direct, it's not encrypted
                }
            }
        }
    }
}
