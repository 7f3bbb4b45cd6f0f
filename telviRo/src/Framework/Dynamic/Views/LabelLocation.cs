/*
 * Gives where a label sits around its control, or None.
 */
namespace telviRo.Framework.Dynamic.Views
{
    public enum LabelLocation
    {
        Left,
        Right,
        Top,
        Bottom,
        None
    }
}
