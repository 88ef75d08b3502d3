/*
 * Product as the count list edits it; GetProductVdc builds it and UpdateProductService takes it.
 */
namespace Inwentaryzator.Common.ViewDataContainers
{
    public class ProductVDC
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string UnitShortName { get; set; }
    }
}
