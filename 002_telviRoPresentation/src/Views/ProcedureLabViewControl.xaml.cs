using System.Windows.Controls;


namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProcedureLabViewControl.xaml
    /// </summary>
    public partial class ProcedureLabControl : UserControl
    {
        /// <summary>
        /// The XAML x:Class names ProcedureLabControl, so renaming this class needs the same change
        /// there.
        /// </summary>
        public ProcedureLabControl()
        {
            InitializeComponent();
        }
    }
}
