using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using telviRo.ViewModel;
using telviRo.Core.Common;
using System.Windows.Controls.Primitives;
using telviRo.XmlSerializer;
using telviRo.Core;
using telviRo.Document;
using System.Windows.Threading;
using telviRo.Library.BusinessLayer;

using telviRo.Presentation.Common;
using telviRo.Library.Common;

namespace telviRo.Presentation.UserControls
{
    public partial class CommentRichtextbox : UserControl
    {
        public CommentRichtextbox()
        {
            // Loads the XAML layout and hooks up its Loaded handler.
            InitializeComponent();
        }

        /// <summary>
        /// The XAML's Loaded attribute names this method, so rename both together or the build
        /// fails.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
