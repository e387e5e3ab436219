/*
 * Hashes a string to a 32-bit FNV-1a value, XORing each UTF-16 char into the hash and then
 * multiplying. A null string gives 0, and an empty string gives the offset basis 2166136261.
 */
using System;




namespace Live2D.Cubism.Framework
{
    /// <summary>
    /// Provides methods for converting strings to <see cref="uint"/> hashes.
    /// </summary>
    internal static class CubismStringHashing
    {
        /// <summary>
        /// Computes a hash from a string using the FNV-1a algorithm.
        /// </summary>
        /// <param name="s">String to compute the hash from.</param>
        /// <returns>Hash computed from string.</returns>
        public static uint ComputeStringHash(string s)
        {
            const uint FnvOffset = 2166136261; // 32 bit variant of FNV offset = 0x811c9dc5.
            const uint FnvPrime = 16777619; // 32 bit variant of FNV prime = 2^24 + 2^8 + 0x93 = 0x01000193.

            var hash = default(uint);


            if (s != null) // Null strings return hash 0.
            {
                hash = FnvOffset;

                for (var i = 0; i < s.Length; i++)
                {
                    // The product wraps modulo 2^32 in the default unchecked context. For example,
                    // "a" gives (0x811C9DC5 ^ 0x61) * 0x01000193 = 0xE40C292C.
                    hash = (unchecked((uint)s[i]) ^ hash) * FnvPrime;
                }
            }


            return hash;
        }
    }
}
