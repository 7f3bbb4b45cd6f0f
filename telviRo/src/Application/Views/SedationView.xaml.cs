using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Sedation scale window: the scales on the left, the values of the chosen scale on the right.
    /// The values picked are the view model's SelectedItems; the controller marks stored values
    /// through BindValueInComboBox and enables the buttons through UpdateButton, both given here.
    /// Implements <see cref="ISedationView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class SedationView : Window, ISedationView
    {
        private bool isMarking;

        public SedationView()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.OnDataContextChanged;
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var model = e.NewValue as SedationViewModel;
            if (model == null)
            {
                return;
            }

            model.UpdateButton = (canSave, canDelete) =>
            {
                this.saveButton.IsEnabled = canSave;
                this.deleteButton.IsEnabled = canDelete;
            };
            model.BindValueInComboBox = this.MarkStoredValue;
            model.PropertyChanged += this.OnModelPropertyChanged;
        }

        /// <summary>
        /// Shows only the values of the chosen scale.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = sender as SedationViewModel;
            if ((e.PropertyName == "ScaleId" || e.PropertyName == "SedationScaleCollection") && this.valueList.ItemsSource != null)
            {
                CollectionViewSource.GetDefaultView(this.valueList.ItemsSource).Filter = v => (v as Sedation).ScaleId == model.ScaleId;
            }
        }

        /// <summary>
        /// Marks the value of the collection that was stored for the vitals event.
        /// </summary>
        private void MarkStoredValue(Sedation stored, IEnumerable<Sedation> collection)
        {
            var value = collection.FirstOrDefault(s => s.Id == stored.Id);
            if (value != null && !this.valueList.SelectedItems.Contains(value))
            {
                this.isMarking = true;
                this.valueList.SelectedItems.Add(value);
                this.isMarking = false;
            }
        }

        /// <summary>
        /// The values picked become the view model's selection.
        /// </summary>
        private void ValueList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var model = this.DataContext as SedationViewModel;
            if (model == null || this.isMarking)
            {
                return;
            }

            foreach (Sedation removed in e.RemovedItems)
            {
                model.SelectedItems.RemoveAll(l => l != null && l.Value.GetDecimal() == removed.Id.GetDecimal());
            }

            foreach (Sedation added in e.AddedItems)
            {
                model.SelectedItems.Add(new LookupValue { Display = added.Name, Value = added.Id });
            }
        }
    }
}
