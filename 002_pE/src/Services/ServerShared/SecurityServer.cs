/*
 * Derives keys and hashes and encrypts short secrets. A pepper text from
 * GenerateDeterministicPepperAsync, the Base32 of the SHA-256 of a seed, becomes a 32-byte key in
 * DecryptPepperAsync through Argon2id with a fixed salt, and that key salts the credential hash
 * and keys the username HMAC. Accounts are trimmed and lowercased first, so " Bob@X" and "bob@x"
 * hash alike. Every Argon2id run uses the cost settings of the one Argon2ParameterModel given at
 * construction, and encryption packs nonce, tag and cipher text into one Base32 string.
 */
using System.Security.Cryptography;
using System.Text;
using Konscious.Security.Cryptography;
using OtpNet;
using pE.Utility.Model;

namespace pE.Services.ServerShared
{
    /// <summary>
    /// Hashing, peppers and encryption of the values the app keeps on the device.
    /// </summary>
    public interface ISecurityServer : IDisposable
    {
        /// <summary>The 32-byte key a pepper text stands for (Argon2id of the text).</summary>
        Task<byte[]> DecryptPepperAsync(string pepper);
        /// <summary>A pepper text that the same seed always gives again.</summary>
        Task<string> GenerateDeterministicPepperAsync(string seed);
        /// <summary>Argon2id of the password, salted with the account and the pepper.</summary>
        Task<string> HashCredentialsAsync(string password, string account, byte[] pepper);
        /// <summary>
        /// HMAC-SHA256 keyed by the pepper over the normalized account, written as 64 lowercase hex
        /// characters; the same account and pepper always give the same value.
        /// </summary>
        Task<string> HashUsernameAsync(string account, byte[] pepper);
        /// <summary>AES-GCM with the key, written as Base32 (nonce, tag, cipher text).</summary>
        Task<string> EncryptBase32SecretAsync(string plainText, byte[] key);
        /// <summary>Throws when the text was not encrypted with this key.</summary>
        Task<string> DecryptBase32SecretAsync(string cipherText, byte[] key);
    }

    public static class SecurityServerFactory
    {
        /// <summary>
        /// Gives the parameter model its default values; only this factory and direct construction
        /// choose the Argon2id cost.
        /// </summary>
        public static ISecurityServer Create() => new SecurityServer(new Argon2ParameterModel());
    }

    public sealed class SecurityServer(Argon2ParameterModel argon2) : ISecurityServer
    {
        /// <summary>
        /// 12-byte nonce and 16-byte tag, the usual AES-GCM sizes, which also fix the stored layout
        /// that decryption reads back.
        /// </summary>
        private const int NonceSize = 12, TagSize = 16;
        /// <summary>
        /// Computed once from a constant, so the same pepper text yields the same key on every
        /// device and every run.
        /// </summary>
        private static readonly byte[] PepperSalt = SHA256.HashData(Encoding.UTF8.GetBytes("pE pepper"));

        public Task<byte[]> DecryptPepperAsync(string pepper) => Argon2id(pepper, PepperSalt);

        /// <summary>
        /// No randomness: the 32-byte digest is only re-encoded, so a seed always gives the same
        /// pepper text.
        /// </summary>
        public Task<string> GenerateDeterministicPepperAsync(string seed) => Task.FromResult(Base32Encoding.ToString(SHA256.HashData(Encoding.UTF8.GetBytes(seed))));

        public async Task<string> HashCredentialsAsync(string password, string account, byte[] pepper)
        {
            // The salt is the SHA-256 of the account bytes followed by the pepper bytes, so one
            // password gives different hashes under different accounts or peppers.
            byte[] salt = SHA256.HashData([.. Encoding.UTF8.GetBytes(account.Trim().ToLowerInvariant()), .. pepper]);
            return Convert.ToHexString(await Argon2id(password, salt)).ToLowerInvariant();
        }

        public Task<string> HashUsernameAsync(string account, byte[] pepper) =>
            Task.FromResult(Convert.ToHexString(HMACSHA256.HashData(pepper, Encoding.UTF8.GetBytes(account.Trim().ToLowerInvariant()))).ToLowerInvariant());

        public Task<string> EncryptBase32SecretAsync(string plainText, byte[] key)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            // Layout: bytes 0–11 hold the nonce, 12–27 the tag, and the rest the cipher text,
            // which GCM makes exactly as long as the plain text.
            byte[] result = new byte[NonceSize + TagSize + plain.Length];
            Span<byte> nonce = result.AsSpan(0, NonceSize), tag = result.AsSpan(NonceSize, TagSize);
            // A fresh random nonce on each call makes the same text encrypt differently each time;
            // reusing a nonce under one key would break GCM.
            RandomNumberGenerator.Fill(nonce);
            using var aes = new AesGcm(key, TagSize);
            aes.Encrypt(nonce, plain, result.AsSpan(NonceSize + TagSize), tag);
            return Task.FromResult(Base32Encoding.ToString(result));
        }

        public Task<string> DecryptBase32SecretAsync(string cipherText, byte[] key)
        {
            byte[] data = Base32Encoding.ToBytes(cipherText);
            // Anything under 28 bytes cannot hold a nonce and a tag; exactly 28 bytes decrypts to
            // an empty string.
            if (data.Length < NonceSize + TagSize) throw new CryptographicException("The text is not an encrypted value.");
            byte[] plain = new byte[data.Length - NonceSize - TagSize];
            using var aes = new AesGcm(key, TagSize);
            // Decrypt checks the tag first, so a wrong key or an altered text throws a
            // CryptographicException and fills in no plain text.
            aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plain);
            return Task.FromResult(Encoding.UTF8.GetString(plain));
        }

        private async Task<byte[]> Argon2id(string text, byte[] salt)
        {
            using var argon = new Argon2id(Encoding.UTF8.GetBytes(text))
            {
                Salt = salt,
                DegreeOfParallelism = argon2.DegreeOfParallelism,
                MemorySize = argon2.MemorySizeInt,
                Iterations = argon2.Iterations,
            };
            // 32 bytes of output, the size DecryptPepperAsync hands out as a key.
            return await argon.GetBytesAsync(32);
        }

        /// <summary>
        /// Nothing is held between calls: each AesGcm and Argon2id instance is disposed inside the
        /// call that creates it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
