/*
 * Code-behind for a WPF user control that adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Printing;

using log4net;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureHospitalNotificationViewControl.xaml
    /// </summary>
    public partial class ProcedureHospitalNotificationViewControl : UserControl
    {
        public ProcedureHospitalNotificationViewControl()
        {
            // Builds the elements declared in the paired XAML, so its named controls exist once
            // the constructor returns.
            InitializeComponent();
        }
    }
}
