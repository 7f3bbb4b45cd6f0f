#region Using directives

using log4net;
using System.Windows;
using telviRo.ViewModels;
using telviRo.Presentation.UserControls;
using telviRo.Library.Entities;
using telviRo.Library.DataStore;
using telviRo.Common;
using telviRo.Library.Helpers;
using telviRo.Library;
using Funq;
using telviRo.ViewModels.Narratives;
using System.Windows.Controls;
using telviRo.Presentation.Controls;
using telviRo.Presentation.Views.UserControls;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using telviRo.Library.Helpers.CustomPopupHelper;
using telviRo.Presentation.Popups;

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
