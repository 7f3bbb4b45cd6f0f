/*
 * Defines a WPF user control whose code-behind only loads its XAML-declared content when the
 * control is constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;


namespace telviRo.Presentation.UserControls
{
    public partial class CommentRichtextbox : UserControl
    {
        public CommentRichtextbox()
        {
            // Loads the control's XAML markup and assigns its named elements; without this call
            // the control would have no content.
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
