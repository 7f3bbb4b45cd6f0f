/*
 * Code-behind for a WPF user control that moves keyboard focus to its btnMedication button once
 * loaded, and declares a nested data class with medication, dose, unit and route properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using log4net;

using System.Printing;

namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ProceduresMedicationsViewControl.xaml
    /// </summary>
    public partial class ProceduresMedications : UserControl
    {
        public ProceduresMedications()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(btnMedication);
            btnMedication.Focusable = true;
        }
        /// <summary>
        /// Holds only settable properties; Dose is an int, so it stores whole numbers only.
        /// </summary>
        public class Class1
        {
            public string Medication { get; set; }
            public int Dose { get; set; }
            public string Unit { get; set; }
            public string Route { get; set; }
        }    
    }       
} 
