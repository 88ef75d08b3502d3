/*
 * Lists two import file formats: CSV (value 0) and XLS (value 1).
 */
namespace Inventories.Domain.Import.Models {
    public enum ImportFileType {
        CSV,
        XLS
    }
}
