namespace Inwentaryzator.Models.CentralDataBase
{
    /// <summary>
    /// A product of the central product base.
    /// </summary>
    public class ProductRDC
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
