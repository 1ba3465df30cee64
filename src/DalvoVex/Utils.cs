/*
 * Encrypts and decrypts strings with Windows DPAPI, scoped to the current user and bound to the
 * caller's entropy bytes. Both methods map each char to one byte and each result byte back to one
 * char, so Protect's output feeds straight into Unprotect with the same entropy list. Null input
 * or a CryptographicException gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace DalvoVex
{
    public class Utils
    {
        public static string Protect(string str, List<byte> entropy) {
            if (str == null || entropy == null) {
                return null;
            }

            try {
                // Each char must be at most 255, since a larger one makes Convert.ToByte throw
                // OverflowException, which the catch below does not handle.
                var strByteData = new byte[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    strByteData[i] = Convert.ToByte(str[i]);
                }

                byte[] data = ProtectedData.Protect(strByteData, entropy.ToArray(), DataProtectionScope.CurrentUser);
                List<char> protectedData = new List<char>();
                for (int i = 0; i < data.Length; i++) {
                    protectedData.Add(Convert.ToChar(data[i]));
                }

                return new string(protectedData.ToArray());
            } catch (CryptographicException) {
                return null;
            }
        }

        public static string Unprotect(string str, List<byte> entropy) {
            if (str == null || entropy == null) {
                return null;
            }

            try {
                var strByteData = new byte[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    strByteData[i] = Convert.ToByte(str[i]);
                }

                // Wrong entropy, or data protected by another user, fails here with
                // CryptographicException, so the method returns null.
                byte[] data = ProtectedData.Unprotect(strByteData, entropy.ToArray(), DataProtectionScope.CurrentUser);
                List<char> unprotectedData = new List<char>();
                for (int i = 0; i < data.Length; i++) {
                    unprotectedData.Add(Convert.ToChar(data[i]));
                }

                return new string(unprotectedData.ToArray());
            } catch (CryptographicException) {
                return null;
            }
        }
    }
}
