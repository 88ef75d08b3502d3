/*
 * Contract for stored entities that carry an integer Id, which the unit-of-work generics require.
 */
namespace SolmeRix.DataBaseModule.AbstractDB
{
    public interface IEntity
    {
        int Id { get; set; }
    }
}
