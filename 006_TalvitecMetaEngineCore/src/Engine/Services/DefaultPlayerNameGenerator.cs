/*
 * Produces random player names: "Player " followed by a fixed number of uppercase letters and
 * digits, drawn from a shared cryptographic RNG. A byte buffer and a StringBuilder are cached per
 * thread and reused across calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Talvitec.Meta.Engine.Core.Engine.Services
{
    public class DefaultPlayerNameGenerator : IPlayerNameGenerator
    {
        //
        // Static fields
        //
        private static readonly RNGCryptoServiceProvider RngCsp = new RNGCryptoServiceProvider();

        /// <summary>
        /// ThreadStatic gives each thread its own buffer, which starts out null on every thread.
        /// </summary>
        [ThreadStatic]
        private static byte[] _randomNameBuff;

        [ThreadStatic]
        private static StringBuilder _randomNameBuilder;

        //
        // Fields
        //
        private readonly int _nameLength;

        //
        // Constructor
        //
        public DefaultPlayerNameGenerator(int nameLength)
        {
            _nameLength = nameLength;
        }

        //
        // Public
        //
        public string GeneratePlayerName()
        {
            var rndNameBuff = _randomNameBuff;

            // Instances with different name lengths share this per-thread field, so a buffer of
            // the wrong length is replaced.
            if (rndNameBuff == null || rndNameBuff.Length != _nameLength)
            {
                _randomNameBuff = rndNameBuff = new byte[_nameLength];
            }

            var rndNameBuilder = _randomNameBuilder;

            if (rndNameBuilder == null)
            {
                _randomNameBuilder = rndNameBuilder = new StringBuilder();
            }

            RngCsp.GetNonZeroBytes(rndNameBuff);

            rndNameBuilder.Clear();
            rndNameBuilder.Append("Player ");
            for (var i = 0; i < rndNameBuff.Length; i++)
            {
                // GetNonZeroBytes yields bytes from 1 to 255, and each one is taken modulo the
                // 36-character alphabet length; for example, byte 40 gives index 4, which is 'E'.
                rndNameBuilder.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"[rndNameBuff[i] % "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Length]);
            }

            return rndNameBuilder.ToString();
        }
    }
}
