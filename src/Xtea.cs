/*
 * Encrypts and decrypts data in 8-byte blocks with 32-round XTEA under a 128-bit key given as four
 * 32-bit words. Both methods read each block as two little-endian 32-bit halves, run the rounds,
 * and write the halves back in the same byte order into a new array. Decrypt undoes Encrypt under
 * the same key.
 */
using System;

namespace GHIElectronics.Endpoint.Config
{
    public class Xtea
    {
        readonly uint[] key;

        public Xtea(uint[] key)
        {
            this.key = key ?? throw new ArgumentNullException("key");

            // Exactly four words are required because the rounds pick key words with sum & 3 and
            // (sum >> 11) & 3, giving indexes 0 to 3.
            if (this.key.Length != 4)
            {
                throw new ArgumentOutOfRangeException("key");
            }
        }

        public byte[] Encrypt(byte[] buffer, int offset, int count)
        {
            // The result is offset + count bytes long so blocks keep their input positions; bytes
            // before offset stay zero and only the result array is written.
            var result = new byte[offset + count];

            for (var i = offset; i < offset + count; i += 8)
            {
                var y = (uint)(buffer[i + 0] | buffer[i + 1] << 8 | buffer[i + 2] << 16 | buffer[i + 3] << 24);
                var z = (uint)(buffer[i + 4] | buffer[i + 5] << 8 | buffer[i + 6] << 16 | buffer[i + 7] << 24);

                var sum = 0u;
                var delta = 0x9E3779B9;

                for (var j = 0; j < 32; j++)
                {
                    y += ((z << 4 ^ z >> 5) + z) ^ (sum + key[sum & 3]);
                    sum += delta;
                    z += ((y << 4 ^ y >> 5) + y) ^ (sum + key[(sum >> 11) & 3]);
                }

                result[i + 0] = (byte)y;
                result[i + 1] = (byte)(y >> 8);
                result[i + 2] = (byte)(y >> 16);
                result[i + 3] = (byte)(y >> 24);

                result[i + 4] = (byte)z;
                result[i + 5] = (byte)(z >> 8);
                result[i + 6] = (byte)(z >> 16);
                result[i + 7] = (byte)(z >> 24);
            }

            return result;
        }

        public byte[] Decrypt(byte[] buffer, int offset, int count)
        {
            var result = new byte[offset + count];

            for (var i = offset; i < offset + count; i += 8)
            {
                var y = (uint)(buffer[i + 0] | buffer[i + 1] << 8 | buffer[i + 2] << 16 | buffer[i + 3] << 24);
                var z = (uint)(buffer[i + 4] | buffer[i + 5] << 8 | buffer[i + 6] << 16 | buffer[i + 7] << 24);

                // The start value is the sum Encrypt reaches after 32 additions of delta: 32 ×
                // 0x9E3779B9 = 0x13C6EF3720, which wraps to 0xC6EF3720 in 32 bits.
                var sum = 0xC6EF3720u;
                var delta = 0x9E3779B9;

                for (var j = 0; j < 32; j++)
                {
                    // The steps run in reverse, z before y, subtracting what Encrypt added and
                    // stepping sum back down to zero.
                    z -= ((y << 4 ^ y >> 5) + y) ^ (sum + key[(sum >> 11) & 3]);
                    sum -= delta;
                    y -= ((z << 4 ^ z >> 5) + z) ^ (sum + key[sum & 3]);
                }

                result[i + 0] = (byte)y;
                result[i + 1] = (byte)(y >> 8);
                result[i + 2] = (byte)(y >> 16);
                result[i + 3] = (byte)(y >> 24);

                result[i + 4] = (byte)z;
                result[i + 5] = (byte)(z >> 8);
                result[i + 6] = (byte)(z >> 16);
                result[i + 7] = (byte)(z >> 24);
            }

            return result;
        }
    }
}
