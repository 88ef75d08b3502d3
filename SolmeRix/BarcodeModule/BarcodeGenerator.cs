/*
 * Renders a string as a CODE128 barcode image through BarcodeLib, at the pixel size given to the
 * constructor, and keeps the latest image in a field.
 */
using BarcodeLib;
using System;
using System.Drawing;

namespace SolmeRix.BarcodeModule
{
    public class BarcodeGenerator
    {
        private Image barcodeImage;
        private TYPE type = TYPE.CODE128;
        private Point barcodeSize = new Point(220, 80);

        public BarcodeGenerator(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("width <= 0 lub height <= 0");

            // Until the first encode, the generator holds a 1×1 white bitmap.
            Bitmap emptyImage = new Bitmap(1, 1);
            emptyImage.SetPixel(0, 0, Color.White);
            barcodeImage = emptyImage;

            barcodeSize = new Point(width, height);
        }

        public Image generateBarcodeImage_CODE128(string address, bool includeLabel = false)
        {
            Barcode barcode = new Barcode();
            try
            {
                barcode.IncludeLabel = includeLabel;
                // Trim is called on address, so it must be non-null; the barcode is drawn black on
                // white, X pixels wide and Y pixels high.
                barcodeImage = barcode.Encode(type, address.Trim(), Color.Black, Color.White, barcodeSize.X, barcodeSize.Y);
            }
            finally
            {
                barcode.Dispose();
            }
            return barcodeImage;
        }
    }
}
