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
    /// Procedure view for extrication details
    /// </summary>
    public partial class ProcedureExtricationViewControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProcedureExtricationViewControl class.
        /// </summary>
        public ProcedureExtricationViewControl()
        {
            // InitializeComponent builds the size box and the code buttons from the XAML. They
            // stay null until it runs, so code touching them goes after this.
            InitializeComponent();
        }
    }
}
