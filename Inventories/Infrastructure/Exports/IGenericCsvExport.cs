/*
 * Produces a complete export as a byte array, ready to be written out.
 */
namespace Inventories.Infrastructure.Exports
{
    public interface IGenericCsvExport
    {
        byte[] Generate();
    }
}
