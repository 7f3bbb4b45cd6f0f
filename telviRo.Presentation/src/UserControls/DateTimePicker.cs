/*
 * Defines the picker's four display modes and an internal add-or-remove operation kind.
 */
namespace telviRo.Presentation.UserControls
{
    public enum DateTimeVisual
    {
        DateAndTime,
        DateOnly,
        TimeOnly,
        TextTimeOnly
    }

    enum OperationType
    {
        Add,
        Remove,
    }
}
