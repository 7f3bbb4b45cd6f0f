#region Using directives

using log4net;
using System.Windows;
using telviRo.Presentation.UserControls;
using Funq;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;

#endregion

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Procedure view for airway management details
    /// </summary>
    public partial class ProcedureAirway : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProcedureAirway class.
        /// </summary>
        public ProcedureAirway()
        {
            // InitializeComponent builds the named buttons and text boxes from the XAML. They stay
            // null until it runs, so any code touching them goes after this.
            InitializeComponent();
        }
    }
}
