/*
 * Checks Rijndael text round trips, the MD5 hex hash and its refusal of blank text, and Code 128
 * images, whose bars are counted along their middle pixel row.
 */
using System;
using System.Drawing;
using System.Linq;
using Alnefen.Networking.Crypt;
using SolmeRix.BarcodeModule;
using MD5core = SolmeRix.CryptoModule.MD5core;
using Xunit;

namespace Inwentaryzator.Tests
{
    public class CryptoAndBarcodeTests
    {
        [Fact]
        public void TextSurvivesEncryptionAndAWrongLengthKeyKeepsTheDefaults()
        {
            // Non-ASCII text checks that the text encoding survives the round trip.
            const string text = "Zażółć gęślą jaźń: 12,50 zł";
            var crypto = new CryptoRijndael();
            var encrypted = crypto.Encrypt(text);
            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, crypto.Decrypt(encrypted));
            // The default instance and one given a key and vector of the wrong length give equal
            // output, so both wrong values are ignored; the comparison also needs encryption to
            // repeat its output for the same input.
            Assert.Equal(encrypted, new CryptoRijndael("za krótki", "klucz").Encrypt(text));

            var own = new CryptoRijndael(new string('w', 32), "klucz16znakowy!!");
            Assert.NotEqual(encrypted, own.Encrypt(text));
            Assert.Equal(text, own.Decrypt(own.Encrypt(text)));
        }

        [Fact]
        public void Md5HashIsHexOfTheTextAndEmptyTextIsRefused()
        {
            // The expected value is the standard MD5 digest of "abc" in lowercase hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5core.countHash("abc"));
            Assert.NotEqual(MD5core.countHash("PC\\Żaneta"), MD5core.countHash("PC\\Źaneta"));
            foreach (var empty in new[] { "", "   " })
                Assert.Throws<ArgumentNullException>(() => MD5core.countHash(empty));
        }

        [Fact]
        public void BarcodeImageHasTheAskedSizeAndBarsAndASizeOfZeroIsRefused()
        {
            var image = (Bitmap)new BarcodeGenerator(300, 80).generateBarcodeImage_CODE128(" 5901234123457 ");
            Assert.Equal(new Size(300, 80), image.Size);
            var line = Enumerable.Range(0, image.Width).Select(x => image.GetPixel(x, 40).GetBrightness() < 0.5f).ToArray();
            // Light edge pixels show a quiet margin, and a light pixel 0 lets the edge count below
            // skip index -1 by short-circuit.
            Assert.False(line[0] || line[299]);
            var bars = line.Where((dark, x) => dark && !line[x - 1]).Count();
            // Start, 13 characters, check and stop symbols have three bars each; the stop symbol one more.
            Assert.Equal(3 * 16 + 1, bars);

            Assert.Throws<ArgumentException>(() => new BarcodeGenerator(0, 80));
        }
    }
}
