#region Using directives
using System.Windows;
using System.Windows.Controls;
using log4net;
using telviRo.Presentation.UserControls;


using System.Windows.Controls.Primitives;

#endregion
namespace telviRo.Presentation.Views
{
    /// <summary>
    /// This Class is used to Show Advance Vital Control in App.
    /// </summary>
    public partial class AdvanceVital : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructor for Advance Vital Control
        /// </summary>
        public AdvanceVital()
        {
            // InitializeComponent creates the named controls from the XAML, so any field access
            // must follow this call.
            this.InitializeComponent();
        }
        #endregion
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus starts on temperature, so the crew can type it as soon as the view appears.
            txtTemp.Focus();
        }
    }
}
