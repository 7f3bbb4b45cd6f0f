/*
 * Code-behind for a WPF user control with no handlers; its constructor only builds the visual tree
 * from the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using log4net;

using System.Printing;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureIntubationViewControl.xaml
    /// </summary>
    public partial class ProcedureIntubationViewControl : UserControl
    {
        public ProcedureIntubationViewControl()
        {
            InitializeComponent();
        }
    }
}
