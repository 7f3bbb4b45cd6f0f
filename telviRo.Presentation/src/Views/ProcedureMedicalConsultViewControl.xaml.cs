/*
 * Code-behind for a WPF user control holding no state or handlers; construction just instantiates
 * the elements described in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using log4net;

using System.Printing;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureMedicalConsultViewControl.xaml
    /// </summary>
    public partial class ProcedureMedicalConsult : UserControl
    {
        public ProcedureMedicalConsult()
        {
            InitializeComponent();
        }
    }
}
