/*
 * Describes one export column by its property name, display label, mapped-to property and a
 * generated flag, and is marked Serializable.
 */
using System;

namespace Inventories.Domain.Export {
    [Serializable]
    public class ExportColumnsMap {
        public int Id { get; set; }
        public string PropertyName { get; set; }
        public string DisplayName { get; set; }
        public string MappedToPropertyName { get; set; }
        public bool IsGenerated { get; set; }
    }
}
