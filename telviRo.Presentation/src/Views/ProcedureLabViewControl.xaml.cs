/*
 * Code-behind for a WPF user control that does nothing beyond building the content its XAML markup
 * declares.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using log4net;

using System.Printing;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureLabViewControl.xaml
    /// </summary>
    public partial class ProcedureLabControl : UserControl
    {
        public ProcedureLabControl()
        {
            InitializeComponent();
        }
    }
}
