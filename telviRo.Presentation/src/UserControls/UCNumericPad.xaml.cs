using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace telviRo.Presentation.UserControls
{
    /// <summary>
    /// On-screen number pad of the vitals. Its keys never take the focus, so they type into the
    /// text box that has it: digits, point and minus; P (palpated) only while
    /// <see cref="EnablePCharacter"/> is set; the arrow deletes the character before the caret and
    /// Tab moves to the next field.
    /// </summary>
    public partial class UCNumericPad : UserControl
    {
        public UCNumericPad()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Whether the P key may be used; set by the vitals view for the fields that take a
        /// palpated reading.
        /// </summary>
        public bool EnablePCharacter
        {
            get { return this.pKey.IsEnabled; }
            set { this.pKey.IsEnabled = value; }
        }

        private void Key_Click(object sender, RoutedEventArgs e)
        {
            var key = e.OriginalSource as Button;
            var textBox = Keyboard.FocusedElement as TextBox;
            if (key == null || textBox == null || textBox.IsReadOnly)
            {
                return;
            }

            if (key == this.tabKey)
            {
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else if (key == this.backspaceKey)
            {
                if (textBox.SelectionLength > 0)
                {
                    textBox.SelectedText = string.Empty;
                }
                else if (textBox.CaretIndex > 0)
                {
                    int caret = textBox.CaretIndex;
                    textBox.Text = textBox.Text.Remove(caret - 1, 1);
                    textBox.CaretIndex = caret - 1;
                }
            }
            else
            {
                string text = (string)key.Content;
                if (textBox.MaxLength > 0 && textBox.Text.Length - textBox.SelectionLength >= textBox.MaxLength)
                {
                    return;
                }

                int caret = textBox.CaretIndex;
                textBox.SelectedText = string.Empty;
                textBox.Text = textBox.Text.Insert(caret, text);
                textBox.CaretIndex = caret + text.Length;
            }
        }
    }
}
