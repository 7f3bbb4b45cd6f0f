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
    /// Procedure view for drain details
    /// </summary>
    public partial class ProcedureDrainViewControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProcedureDrainViewControl class.
        /// </summary>
        public ProcedureDrainViewControl()
        {
            // InitializeComponent builds the crew, code and complications buttons from the XAML.
            // They stay null until it runs, so code touching them goes after this.
            InitializeComponent();
        }
    }
}
