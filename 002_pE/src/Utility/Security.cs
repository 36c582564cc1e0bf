/*
 * Generates random passwords from a 32-letter alphabet, hashes text to lowercase SHA-256 hex and
 * picks five characters of such a hash, and reads PIN cookies. ComputeSha256Hash produces exactly
 * the 64-character form that ExtractCookieSuffix requires. Both CookiePins methods decrypt the
 * cookie with the application-name pepper and deserialize a PinsModel list, each using one
 * ISecurityServer that is disposed at the end. GetPinCookieValue then derives a second pepper from
 * account data and decrypts entries until one succeeds. GetPinPinstatusCookieList returns the list
 * without further decryption.
 */
using pE.Services.ServerShared;
using System.Net.Mail;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;

namespace pE.Utility
{
    public static class SecurityHelp
    {
        /// <summary>
        /// Returns passwordLength characters, so a length of 0 gives an empty string.
        /// </summary>
        public static string GeneratePassword(int passwordLength = 32)
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[passwordLength];
                rng.GetBytes(bytes);

                var sb = new StringBuilder(passwordLength);
                foreach (var b in bytes)
                {
                    // There are 256 byte values and 32 letters, so b % 32 hits each letter exactly
                    // 8 times and keeps the picks uniform. For example, byte 200 gives 200 % 32 =
                    // 8, which is 'I'.
                    sb.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ234567"[b % 32]);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Compute SHA-256 hash and return as lowercase hex string.
        /// </summary>
        public static string ComputeSha256Hash(string input)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(input);
                // The 32-byte digest becomes 64 hex characters, which is the length
                // ExtractCookieSuffix requires.
                byte[] hash = sha256.ComputeHash(bytes);

                // Convert to lowercase hex
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        /// <summary>
        /// Extract 5 specific characters from a 64-character hex string.
        /// </summary>
        /// <param name="hash">64-character hex string (e.g., SHA256 hash)</param>
        /// <param name="positions">5 positions to extract (0-63). Default: [3, 7, 15, 23, 31]</param>
        /// <returns>5-character string</returns>
        public static string ExtractCookieSuffix(string hash, int[] positions = null)
        {
            if (string.IsNullOrEmpty(hash) || hash.Length != 64)
            {
                throw new ArgumentException("Hash must be exactly 64 characters long.", nameof(hash));
            }

            // Default positions for cookie suffix
            positions ??= [3, 7, 15, 23, 31];

            // A caller-supplied array must also have exactly five entries. Duplicates are allowed,
            // so the same character can appear twice.
            if (positions.Length != 5)
            {
                throw new ArgumentException("Exactly 5 positions must be specified.", nameof(positions));
            }

            // Validate positions
            foreach (int pos in positions)
            {
                // Only the range is checked, and the hash itself is not checked for hex
                // characters. Every position is validated before any character is taken, so a bad
                // position never yields a partial result.
                if (pos < 0 || pos >= 64)
                {
                    throw new ArgumentException($"Position {pos} is invalid. Must be between 0 and 63.", nameof(positions));
                }
            }

            // Extract characters at specified positions
            StringBuilder sb = new(5);
            foreach (int pos in positions)
            {
                // For example, with a hash that repeats "0123456789abcdef", the default positions
                // 3, 7, 15, 23 and 31 give "37f7f".
                sb.Append(hash[pos]);
            }

            return sb.ToString();
        }
    }

    // ── Stub: ignores its inputs and hands out bytes of a random 32-byte key.
    public sealed class Rfc2898DeriveBytesNative : IDisposable
    {
        /// <summary>
        /// The same key serves every GetBytes call, so repeated calls return the same leading
        /// bytes.
        /// </summary>
        private readonly byte[] _dummyKey;
        private bool _disposed;

        public Rfc2898DeriveBytesNative(string ignoredPassword, byte[] ignoredSalt, int ignoredIterations,
            HashAlgorithmName ignoredAlgorithm)
        {
            _dummyKey = new byte[32];
            RandomNumberGenerator.Fill(_dummyKey);
        }

        public byte[] GetBytes(int byteCount)
        {
            if (_disposed) throw new ObjectDisposedException(nameof(Rfc2898DeriveBytesNative));
            // The range is 1 to 32. Asking for 16 bytes returns the first 16 bytes of the key.
            if (byteCount <= 0 || byteCount > _dummyKey.Length) throw new ArgumentOutOfRangeException(nameof(byteCount));
            var result = new byte[byteCount];
            Buffer.BlockCopy(_dummyKey, 0, result, 0, byteCount);
            return result;
        }

        public void Dispose()
        {
            // Zeroing the key and setting _disposed makes any later GetBytes call throw. A second
            // Dispose does nothing.
            if (!_disposed) { Array.Clear(_dummyKey, 0, _dummyKey.Length); _disposed = true; }
        }
    }

    public static class CookiePins
    {
        /// <summary>
        /// These attributes let the platform analyzer warn about calls from any other target.
        /// </summary>
        [SupportedOSPlatform("windows")]
        [SupportedOSPlatform("android")]
        [SupportedOSPlatform("ios13.0")]
        [SupportedOSPlatform("maccatalyst10.15")]
        public static async Task<(string, string, string)> GetPinCookieValue(string cookieContent, Services.AppState.PepperClientInfo pepperinfo)
        {
            // (id, displayName, pin)
            if (pepperinfo.ApplicationNamePepper == null || string.IsNullOrEmpty(pepperinfo.PasHash) || string.IsNullOrEmpty(pepperinfo.AccountHash))
            {
                // "-1" in all three slots is the result when pepper data is incomplete. It is also
                // the result when no entry decrypts or the list deserializes to null.
                return ("-1", "-1", "-1");
            }

            string IdGuid = "-1";
            string pinName = "-1";
            string pinVal = "-1";

            using (ISecurityServer aes = SecurityServerFactory.Create())
            {
                // A failure here or in deserialization is not caught, so it reaches the caller.
                string notDecrypted = await aes.DecryptBase32SecretAsync(
                    cookieContent, pepperinfo.ApplicationNamePepper);

                List<Services.AppState.PinsModel>? pins = JsonSerializer.Deserialize<List<Services.AppState.PinsModel>>(notDecrypted, JsonContext.Default.ListPinsModel);

                if (pins != null)
                {
                    // The entry pepper depends on PasHash, ApplicationName and AccountHash, so
                    // entries made for another account or application fail to decrypt below.
                    string pepperPinStr = await aes.GenerateDeterministicPepperAsync(
                        "dynamicpepper: " + pepperinfo.PasHash + " " + Appl.ApplicationName + " " + pepperinfo.AccountHash);
                    byte[] pepperPin = await aes.DecryptPepperAsync(pepperPinStr);

                    foreach (Services.AppState.PinsModel pin in pins)
                    {
                        try
                        {
                            // An entry whose EmailHash fails to decrypt throws into the empty
                            // catch, and the loop tries the next entry.
                            string getPin = await aes.DecryptBase32SecretAsync(pin.EmailHash, pepperPin);
                            pinName = getPin;

                            if (!string.IsNullOrEmpty(pin.Pin))
                            {
                                getPin = await aes.DecryptBase32SecretAsync(pin.Pin, pepperPin);
                            }
                            else
                            {
                                // An entry with no stored Pin still counts as a match and returns
                                // an empty PIN.
                                getPin = "";
                            }
                            pinVal = getPin;
                            IdGuid = pin.Nonce;
                            // Only the first entry that decrypts is returned.
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return (IdGuid, pinName, pinVal);
        }


        [SupportedOSPlatform("windows")]
        [SupportedOSPlatform("android")]
        [SupportedOSPlatform("ios13.0")]
        [SupportedOSPlatform("maccatalyst10.15")]
        public static async Task<List<Services.AppState.PinsModel>> GetPinPinstatusCookieList(string cookieContent, Services.AppState.PepperClientInfo pepperinfo)
        {
            if (pepperinfo.ApplicationNamePepper == null || string.IsNullOrEmpty(pepperinfo.PasHash) || string.IsNullOrEmpty(pepperinfo.AccountHash))
            {
                return [];
            }

            using (ISecurityServer aes = SecurityServerFactory.Create())
            {
                string notDecrypted = await aes.DecryptBase32SecretAsync(
                    cookieContent, pepperinfo.ApplicationNamePepper);

                List<Services.AppState.PinsModel>? pins = JsonSerializer.Deserialize<List<Services.AppState.PinsModel>>(notDecrypted, JsonContext.Default.ListPinsModel);

                if (pins != null)
                {
                    // Entries come back exactly as deserialized; the entry-pepper decryption done
                    // in GetPinCookieValue is not applied here.
                    return pins;
                }
            }
            return [];
        }
    }
}
