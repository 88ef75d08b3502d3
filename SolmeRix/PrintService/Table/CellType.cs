/*
 * Cell layouts; the names give the left-to-right order of icon and text.
 */
namespace SolmeRix.PrintService.Table
{
    public enum CellType
    {
        Text = 0,
        ImageText = 1,
        TextImage = 2,
        Image = 3
    }
}
