/*
 * Holds a column's Id and Name, plus a mapped column that defaults to empty rather than null.
 */
namespace Inventories.Domain.Import.ModelsDTO {
    public class DtoColumns {
        public int Id { get; set; }
        public string Name { get; set; }
        public string MappedToColumn { get; set; } = string.Empty;
    }
}
