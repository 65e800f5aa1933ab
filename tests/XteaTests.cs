/*
 * Encrypts one eight-byte block under a fixed key, compares the result with a known ciphertext,
 * and checks that decrypting returns the original bytes.
 */
using System.Text;
using Xunit;

namespace GHIElectronics.Endpoint.Config.Tests
{
    public class XteaTests
    {
        [Fact]
        public void EncryptsKnownVectorAndDecryptsItBack()
        {
            var xtea = new Xtea(new uint[] { 0x03020100, 0x07060504, 0x0B0A0908, 0x0F0E0D0C });
            var plain = Encoding.ASCII.GetBytes("ABCDEFGH");

            var cipher = xtea.Encrypt(plain, 0, 8);

            Assert.Equal(new byte[] { 0xCA, 0xE7, 0x69, 0x7E, 0x00, 0x6E, 0xE9, 0x21 }, cipher);
            Assert.Equal(plain, xtea.Decrypt(cipher, 0, 8));
        }
    }
}
