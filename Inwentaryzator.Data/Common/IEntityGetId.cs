/*
 * Contract that lets Autoincrement read an entity's integer id when computing the next one.
 */
namespace Inwentaryzator.Data.Common
{
    public interface IEntityGetId
    {
        int getId();
    }
}
