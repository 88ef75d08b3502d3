/*
 * Holds an Id, Name and Value triple, used here for the code page and separator lists.
 */
namespace Inventories.Domain.Import.ModelsDTO {
    public class DtoConstDefs {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
