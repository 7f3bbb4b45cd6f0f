#region Using directives

using System.Windows.Controls;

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
