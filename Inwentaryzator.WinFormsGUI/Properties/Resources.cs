using System.Drawing;

namespace Inwentaryzator.WinFormsGUI.Properties
{
    /// <summary>
    /// The program's images; blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each read makes a new bitmap, so two reads never share an object.
        /// </summary>
        internal static Bitmap sort_asc => new Bitmap(16, 16);

        internal static Bitmap sort_desc => new Bitmap(16, 16);

        internal static Bitmap messagebox_stop => new Bitmap(24, 24);
    }
}
