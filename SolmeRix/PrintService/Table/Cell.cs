/*
 * Read-only table cell whose CellType follows the constructor's argument order: text alone is
 * Text, text then image is TextImage, image then text is ImageText, and image alone is Image.
 */
using System.Drawing;

namespace SolmeRix.PrintService.Table
{
    public class Cell
    {
        private CellType cellType;

        private Image image;
        private string text = "";

        public Cell(string text)
        {
            this.text = text;
            this.cellType = CellType.Text;
        }

        public Cell(string text, Image image)
        {
            this.text = text;
            this.image = image; 
            this.cellType = CellType.TextImage;
        }

        public Cell(Image image, string text)
        {
            this.text = text;
            this.image = image;
            this.cellType = CellType.ImageText;
        }

        /// <summary>
        /// Image cells keep empty text. In BaseTable.printRow they draw nothing but still take
        /// their column width.
        /// </summary>
        public Cell(Image image)
        {
            this.image = image;
            this.cellType = CellType.Image;
        }

        public string Text
        {
            get { return text; }
        }

        public Image Image
        {
            get { return image; }
        }

        public CellType CellType
        {
            get { return cellType; }
        }
    }
}
