// Stand-in for the BarcodeLib library, which the package registry doesn't serve.
// It encodes CODE128 only (code set B: printable ASCII 32..126), which is all BarcodeGenerator uses.
using System;
using System.Drawing;

namespace BarcodeLib
{
    /// <summary>
    /// Only CODE128 exists in this stub. BarcodeLib's TYPE lists many symbologies, and its Encode
    /// accepts them.
    /// </summary>
    public enum TYPE
    {
        CODE128
    }

    public class Barcode : IDisposable
    {
        private const int StartB = 104;
        private const int Stop = 106;
        private const int QuietModules = 10;

        // Bar/space widths (bar first) of the Code 128 symbol values 0..106; 106 is the stop pattern.
        private static readonly string[] Patterns =
        {
            "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
            "221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
            "221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
            "212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
            "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
            "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
            "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
            "112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
            "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
            "214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
            "114131", "311141", "411131", "211412", "211214", "211232", "2331112"
        };

        public bool IncludeLabel { get; set; }

        public Image Encode(TYPE type, string stringToEncode, Color foreColor, Color backColor, int width, int height)
        {
            if (type != TYPE.CODE128) throw new ArgumentException("Only CODE128 is supported", "type");
            if (string.IsNullOrEmpty(stringToEncode)) throw new ArgumentException("Nothing to encode", "stringToEncode");
            if (width <= 0 || height <= 0) throw new ArgumentException("width <= 0 lub height <= 0");

            string modules = EncodeModules(stringToEncode);
            int total = modules.Length + 2 * QuietModules;

            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            using (var bar = new SolidBrush(foreColor))
            {
                g.Clear(backColor);

                int barHeight = height;
                Font font = null;
                if (IncludeLabel)
                {
                    font = new Font(FontFamily.GenericMonospace, Math.Max(6, height / 6), GraphicsUnit.Pixel);
                    barHeight = Math.Max(1, height - (int)Math.Ceiling(font.GetHeight()) - 2);
                }

                // Whole pixels per module when they fit, centred; otherwise module edges are rounded.
                int moduleWidth = width / total;
                int offset = (width - moduleWidth * total) / 2;
                double scale = (double)width / total;
                for (int i = 0; i < modules.Length; i++)
                {
                    if (modules[i] != '1') continue;
                    int m = i + QuietModules;
                    int x1 = moduleWidth > 0 ? offset + m * moduleWidth : (int)Math.Round(m * scale);
                    int x2 = moduleWidth > 0 ? x1 + moduleWidth : (int)Math.Round((m + 1) * scale);
                    if (x2 > x1) g.FillRectangle(bar, x1, 0, x2 - x1, barHeight);
                }

                if (font != null)
                {
                    using (font)
                    using (var format = new StringFormat { Alignment = StringAlignment.Center })
                    {
                        g.DrawString(stringToEncode, font, bar, new RectangleF(0, barHeight + 1, width, height - barHeight - 1), format);
                    }
                }
            }
            return bitmap;
        }

        // Returns one character per module: '1' for bar, '0' for space, start to stop inclusive.
        private static string EncodeModules(string text)
        {
            var values = new int[text.Length + 3];
            values[0] = StartB;
            int checksum = StartB;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // Everything is encoded in code set B here, so characters outside 32..126 throw.
                // BarcodeLib's CODE128 also uses sets A and C.
                if (c < 32 || c > 126) throw new ArgumentException("Character '" + c + "' cannot be encoded in CODE128 set B", "stringToEncode");
                values[i + 1] = c - 32;
                checksum += (i + 1) * (c - 32);
            }
            values[text.Length + 1] = checksum % 103;
            values[text.Length + 2] = Stop;

            var sb = new System.Text.StringBuilder();
            foreach (int v in values)
            {
                string pattern = Patterns[v];
                for (int j = 0; j < pattern.Length; j++)
                {
                    sb.Append(j % 2 == 0 ? '1' : '0', pattern[j] - '0');
                }
            }
            return sb.ToString();
        }

        public void Dispose()
        {
        }
    }
}
