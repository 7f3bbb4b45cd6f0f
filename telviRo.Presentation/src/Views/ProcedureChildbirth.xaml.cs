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
    /// Procedure view for childbirth details
    /// </summary>
    public partial class ProcedureChildbirth : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProcedureChildbirth class.
        /// </summary>
        public ProcedureChildbirth()
        {
            // InitializeComponent builds the named controls and combo boxes from the XAML. They
            // stay null until it runs, so any code touching them goes after this.
            InitializeComponent();
        }
    }
}
