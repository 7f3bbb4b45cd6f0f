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
