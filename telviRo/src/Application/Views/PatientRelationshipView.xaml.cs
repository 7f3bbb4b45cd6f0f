using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Patient relationship window: one radio button per relationship; the checked one becomes the
    /// view model's Relationship, and OK closes the dialog with true. Implements
    /// <see cref="IPatientRelationshipView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class PatientRelationshipView : Window, IPatientRelationshipView
    {
        public PatientRelationshipView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        /// <summary>
        /// Builds a radio button for each relationship in the collection; each shows and hands on
        /// the relationship's name, by which the chart looks up its TB_PT_RELATIVES row.
        /// </summary>
        public void AttachRadioButton(IEnumerable<object> collection)
        {
            this.relationshipPanel.Children.Clear();
            foreach (var relationship in collection)
            {
                string name = ((LookupValue)relationship).Display;
                var radioButton = new RadioButton { Content = name, Tag = name, GroupName = "Relationship", Margin = new Thickness(2) };
                radioButton.Checked += this.RadioButton_Checked;
                this.relationshipPanel.Children.Add(radioButton);
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var model = this.DataContext as PatientRelationshipViewModel;
            if (model != null)
            {
                model.Relationship = (sender as RadioButton).Tag;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var model = this.DataContext as PatientRelationshipViewModel;
            if (model != null && model.Relationship != null)
            {
                this.DialogResult = true;
            }
        }
    }
}
