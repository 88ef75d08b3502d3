/*
 * Condition kinds an assertion can check, with fixed numeric values.
 */
namespace Inwentaryzator.Logic.Annotations
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3,
    }
}
