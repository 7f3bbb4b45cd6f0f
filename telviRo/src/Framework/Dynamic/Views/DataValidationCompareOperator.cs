/*
 * Names the comparison operators a data validation rule can use, such as equality, ordering, set
 * membership and null checks.
 */
namespace telviRo.Framework.Dynamic.Views
{
    public enum DataValidationCompareOperator
    {
        Equal,
        NotEqual,
        LessThen,
        GreaterThen,
        In,
        NotIn,
        LessThenEqual,
        GreaterThenEqual,
        IsNotNull,
        IsNull,
        Like,
        Negative
    }
}
