#region Using directives

using telviRo.Presentation.UserControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
#endregion

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// This class is used to construct the UI representation portion of Basic Vital view
    /// </summary>
    public partial class BasicVitals : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructor for BasicVital Control
        /// </summary>
        public BasicVitals()
        {
            this.InitializeComponent();
            // Each view listens to the text boxes it holds.
            this.AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var txtbox = sender as TextBox;
            // Text that mixes P with other characters, and has no minus sign, is cut to its last
            // character and upper-cased.
            if (!txtbox.Text.IsNumeric() && (txtbox.Text.ToUpper() != "P") && (txtbox.Text != "-") && (!txtbox.Text.Contains('-')) && txtbox.Text.ToUpper().Contains("P"))
                txtbox.Text = txtbox.Text.Substring(txtbox.Text.Length - 1).ToUpper();
            // A palpated reading is always stored as upper-case P.
            if (txtbox.Text.ToUpper().Contains("P"))
                txtbox.Text = txtbox.Text.ToUpper();
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtHeartRate.Focus();
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            // numericalPad is null once the view has unloaded.
            if (numericalPad != null && textBox != null)
            {
                // The P key is offered only in textBoxP or in a box holding exactly P.
                if (textBox == textBoxP || textBox.Text == "P")
                    numericalPad.EnablePCharacter = true;
                else
                    numericalPad.EnablePCharacter = false;
            }

        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (numericalPad != null)
                numericalPad = null;
        }
    }
}
