/*
 * Subclasses CsvHelper's Configuration type, adding only an empty parameterless constructor and no
 * settings of its own.
 */
using CsvHelper.Configuration;
using CsvConfiguration = CsvHelper.Configuration.Configuration;

namespace Inventories.Domain.CommonParams {
    public class CsvFileConfiguration : CsvConfiguration {
        public CsvFileConfiguration() {
        }
    }
}
