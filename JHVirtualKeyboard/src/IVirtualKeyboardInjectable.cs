using System.Windows.Controls;

namespace JHVirtualKeyboard
{
    /// <summary>
    /// Implemented by a Window that the VirtualKeyboard types into. The keyboard takes its Owner
    /// as the target when the Owner implements this interface.
    /// </summary>
    public interface IVirtualKeyboardInjectable
    {
        /// <summary>
        /// The control the keys go into: the target window's focused TextBox, PasswordBox or
        /// IInjectableControl.
        /// </summary>
        Control ControlToInjectInto { get; }

        /// <summary>
        /// The caps lock state, kept by the target so that the next keyboard starts the same way.
        /// </summary>
        bool CapsOnStatus { get; set; }

        /// <summary>
        /// Set to false by the keyboard when its close button hides it.
        /// </summary>
        bool KeyboardVisibleStatus { get; set; }
    }
}
