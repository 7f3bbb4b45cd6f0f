/*
 * Names two keyboard behavior modes, one for data fields and one for form rendering.
 */
namespace telviRo.Presentation.Services
{
    public enum KeyboardBehavior
    {
        OnDataField,
        OnFormRender
    }
}
