/*
 * Selects whether a label appears as a plain label or a button.
 */
namespace telviRo.Framework.Dynamic.Views
{
    public enum LabelType
    {
        Label,
        Button
    }

}
