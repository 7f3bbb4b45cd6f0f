/*
 * Code-behind for a WPF user control; everything it shows is defined in XAML, and the constructor
 * only calls InitializeComponent to build it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using log4net;

using System.Printing;
using telviRo.Presentation.UserControls;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureRescueViewControl.xaml
    /// </summary>
    public partial class ProcedureRescueViewControl : UserControl
    {
        public ProcedureRescueViewControl()
        {
            InitializeComponent();
        }
    }
}
