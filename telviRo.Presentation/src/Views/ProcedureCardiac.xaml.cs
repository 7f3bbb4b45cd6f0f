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
    /// Procedure view for cardiac care details
    /// </summary>
    public partial class ProcedureCardiac : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProcedureCardiac class.
        /// </summary>
        public ProcedureCardiac()
        {
            // InitializeComponent builds the named buttons and text boxes from the XAML. They stay
            // null until it runs, so any code touching them goes after this.
            InitializeComponent();
        }
    }
}
