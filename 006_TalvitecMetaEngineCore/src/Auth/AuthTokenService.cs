/*
 * Issues and checks encrypted auth tokens. AuthTokenSettings holds the AES key and IV, the HMAC
 * key, a list of HMAC salts and the token lifetime, and can generate fresh random values for all
 * of them. CreateAuthToken AES-encrypts the "id|ticks" text and signs the plain text with
 * HMAC-SHA256 over the text plus a salt chosen from the text's own hash. It then Base64-encodes
 * the length, ciphertext and signature together. DecryptAuthToken reverses these steps and rejects
 * bad signatures, bad formats and expired tokens, and per-thread buffers are reused across calls
 * on the same thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public sealed class AuthTokenSettings
    {
        public readonly byte[] AesIv;
        public readonly byte[] AesKey;
        public readonly TimeSpan AuthTokenDuration;
        public readonly byte[] HmacKey;
        /// <summary>
        /// Must hold at least one salt, because the service picks a salt by taking a hash modulo
        /// this array's length.
        /// </summary>
        public readonly string[] HmacSalt;

        public AuthTokenSettings(
            byte[] aesKey,
            byte[] aesIv,
            string[] hmacSalt,
            byte[] hmacKey,
            TimeSpan authTokenDuration
        )
        {
            AesKey = aesKey;
            AesIv = aesIv;
            HmacSalt = hmacSalt;
            HmacKey = hmacKey;
            AuthTokenDuration = authTokenDuration;
        }

        public static AuthTokenSettings Generate(
            TimeSpan? authTokenDuration = null,
            int hmacKeySize = 32,
            int hmacSaltSize = 32,
            int hmacSaltCount = 10
        )
        {
            byte[] aesKey;
            byte[] aesIv;
            // Aes.Create supplies a fresh random key and IV, which are read out before the
            // instance is disposed.
            using (var aes = Aes.Create())
            {
                aesKey = aes.Key;
                aesIv = aes.IV;
            }

            var hmacKey = new byte[hmacKeySize];
            RandomNumberGenerator.Create().GetBytes(hmacKey);

            var hmacSalts = new List<string>();
            for (var i = 0; i < hmacSaltCount; i++)
            {
                var hmacSaltBytes = new byte[hmacSaltSize];
                RandomNumberGenerator.Create().GetBytes(hmacSaltBytes);
                // Each salt is stored as Base64 text of random bytes; with the default 32 bytes, a
                // salt is 44 characters long.
                hmacSalts.Add(Convert.ToBase64String(hmacSaltBytes));
            }

            // Tokens last one hour unless another duration is given.
            return new AuthTokenSettings(
                aesKey,
                aesIv,
                hmacSalts.ToArray(),
                hmacKey,
                authTokenDuration ?? TimeSpan.FromHours(1)
            );
        }
    }

    public sealed class AuthTokenService
    {
        private const int ReusableBufferCapacity = 65536;
        private static readonly Encoding Utf8 = Encoding.UTF8;

        /// <summary>
        /// Thread-static buffers give each thread its own scratch space, so concurrent calls on
        /// different threads don't overwrite each other. They start null on every thread and are
        /// created on first use.
        /// </summary>
        [ThreadStatic] private static byte[] ReusableMemoryStreamBuffer;
        [ThreadStatic] private static ReusableMemoryStream ReusableMemoryStream;
        [ThreadStatic] private static byte[] ReusableBuffer;

        private readonly AuthTokenSettings _settings;

        public AuthTokenService(
            AuthTokenSettings settings
        )
        {
            _settings = settings;
        }

        public AuthTokenEncrypted CreateAuthToken(PlayerId playerId, DateTime? now = null)
        {
            var tokenStr = new AuthToken(playerId, now ?? DateTime.UtcNow).ToString();

            // Choose HMAC Salt
            var saltIndex = Math.Abs(GetStrongHash(tokenStr)) % _settings.HmacSalt.Length;
            // The salt index comes from the token text itself, so decryption can recompute the
            // same salt once the text is decrypted. For example, a hash of -7 with ten salts gives
            // index 7.
            var salt = _settings.HmacSalt[saltIndex];

            // Encryption leaves the ciphertext in this thread's reusable stream buffer and returns
            // its length.
            var tokenEncryptedLength = EncryptToken(tokenStr);
            var tokenHmac = CalculateTokenHmac(tokenStr, salt);

            // ReusableBuffer is read only after CalculateTokenHmac has created it if needed. The
            // HMAC is returned in its own array, so copying into the buffer here does not alter
            // it.
            var buffer = ReusableBuffer;
            // The ciphertext length is written as two bytes with the low byte first, which caps it
            // at 65535; a 48-byte ciphertext gives bytes 48 and 0.
            buffer[0] = (byte) (tokenEncryptedLength & 0xff); // Low
            buffer[1] = (byte) ((tokenEncryptedLength >> 8) & 0xff); // High
            Array.Copy(ReusableMemoryStreamBuffer, 0, buffer, 2, tokenEncryptedLength);
            Array.Copy(tokenHmac, 0, buffer, 2 + tokenEncryptedLength, tokenHmac.Length);

            // The token is the two length bytes, then the ciphertext, then the 32-byte HMAC, all
            // encoded together as Base64.
            var finalTokenBase64 = Convert.ToBase64String(buffer, 0, 2 + tokenEncryptedLength + tokenHmac.Length);

            return new AuthTokenEncrypted(finalTokenBase64);
        }

        public AuthToken DecryptAuthToken(AuthTokenEncrypted authTokenEncrypted, DateTime? now = null)
        {
            Ensure.NotNull(authTokenEncrypted, nameof(authTokenEncrypted));

            try
            {
                var encryptedBytes = Convert.FromBase64String(authTokenEncrypted.Value);
                // Reads back the two-byte, low-byte-first ciphertext length written by
                // CreateAuthToken.
                var tokenEncryptedLength = (encryptedBytes[1]) << 8 | encryptedBytes[0];

                // The ciphertext is copied into this thread's reusable stream and rewound, so the
                // decrypting CryptoStream reads it from the start.
                var ms = GetMemoryStreamWithReusableBuffer();
                ms.Write(encryptedBytes, 2, tokenEncryptedLength);
                ms.Position = 0;

                string tokenStr;
                using (var aes = Aes.Create())
                {
                    aes.Key = _settings.AesKey;
                    aes.IV = _settings.AesIv;
                    var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var reader = new StreamReader(cs))
                        {
                            tokenStr = reader.ReadToEnd();
                        }
                    }

                    aes.Clear();
                }

                // Choose HMAC Salt
                var saltIndex = Math.Abs(GetStrongHash(tokenStr)) % _settings.HmacSalt.Length;
                // The salt is recomputed from the decrypted text exactly as at creation, so
                // changing the hash or the salt list makes tokens already issued fail the
                // signature check.
                var salt = _settings.HmacSalt[saltIndex];

                var hmac = CalculateTokenHmac(tokenStr, salt);
                var hmacOffset = tokenEncryptedLength + 2;
                // The length check comes first, so a truncated token fails as a bad signature
                // instead of making the span constructor throw. FixedTimeEquals then compares the
                // HMACs in time that does not depend on where they differ.
                if (encryptedBytes.Length - hmacOffset < hmac.Length ||
                    !CryptographicOperations.FixedTimeEquals(
                        hmac,
                        new ReadOnlySpan<byte>(encryptedBytes, hmacOffset, hmac.Length)))
                {
                    throw new AuthException("Bad signature");
                }

                // Parsing happens only after the signature has matched.
                var result = AuthToken.Parse(tokenStr);
            
                if (result.IsFail)
                {
                    throw new AuthException("Error on parse auth token", result.Exception);
                }

                var authToken = result.Value;

                // Expiry is measured from the creation time stored inside the token, against the
                // configured duration.
                if (authToken.IsExpired(now ?? DateTime.UtcNow, _settings.AuthTokenDuration))
                {
                    throw new AuthException("Auth token expired");
                }

                return authToken;
            }
            catch (AuthException)
            {
                // Auth errors raised above pass through unchanged. Anything else, such as invalid
                // Base64, an out-of-range length or a decryption padding error, is wrapped below
                // as an unexpected AuthException.
                throw;
            }
            catch (Exception e)
            {
                throw new AuthException("Unexpected auth error", e);
            }
        }

        /// <summary>
        /// Hashes at most the first ten characters with a multiply-by-397-and-XOR step, and blank
        /// text hashes to 0. For "ab" the result is 97 * 397 = 38509, XOR 98, which gives 38415.
        /// </summary>
        private static int GetStrongHash(string str)
        {
            if (string.IsNullOrWhiteSpace(str)) return 0;
            int hash = str[0];
            for (var i = 1; i < str.Length && i < 10; i++)
            {
                hash = (hash * 397) ^ str[i];
            }

            return hash;
        }

        /// <summary>
        /// Writes the token as UTF-8 through an AES encryptor into the reusable stream. Closing the
        /// writer and crypto stream flushes the final padded block before the stream position is
        /// read as the ciphertext length.
        /// </summary>
        private int EncryptToken(string token)
        {
            var ms = GetMemoryStreamWithReusableBuffer();
            using (var aes = Aes.Create())
            {
                aes.Key = _settings.AesKey;
                aes.IV = _settings.AesIv;
                var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    using (var writer = new StreamWriter(cs))
                    {
                        writer.Write(token);
                    }
                }

                aes.Clear();
            }

            return (int) ms.Position;
        }

        /// <summary>
        /// Computes HMAC-SHA256 with the configured key over the token's UTF-8 bytes followed by
        /// the salt's bytes, laid out together in the reusable buffer. It also creates that buffer
        /// lazily, which CreateAuthToken relies on.
        /// </summary>
        private byte[] CalculateTokenHmac(string token, string salt)
        {
            var buffer = ReusableBuffer;
            if (buffer == null) ReusableBuffer = buffer = new byte[ReusableBufferCapacity];

            using (var hmac = new HMACSHA256(_settings.HmacKey))
            {
                var len = Utf8.GetBytes(token, 0, token.Length, buffer, 0);
                var saltBytesCount = Utf8.GetBytes(salt, 0, salt.Length, buffer, len);

                var hash = hmac.ComputeHash(buffer, 0, len + saltBytesCount);
                return hash;
            }
        }

        /// <summary>
        /// Returns this thread's reusable stream emptied and rewound, creating the 64 KiB buffer
        /// and the stream on the thread's first call.
        /// </summary>
        private static ReusableMemoryStream GetMemoryStreamWithReusableBuffer()
        {
            var buffer = ReusableMemoryStreamBuffer;
            var ms = ReusableMemoryStream;

            if (buffer == null)
            {
                ReusableMemoryStreamBuffer = buffer = new byte[ReusableBufferCapacity];
                ReusableMemoryStream = ms = new ReusableMemoryStream(buffer);
            }

            ms.SetLength(0);
            ms.Position = 0;
            return ms;
        }
    }
}
