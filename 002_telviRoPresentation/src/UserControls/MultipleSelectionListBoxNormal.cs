using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace telviRo.Presentation.UserControls
{
    /// <summary>
    /// List box for choosing several lookup values. <see cref="MultipleSelectItems"/> holds the
    /// stored choices: the view copies them into the selection when the list loads, and after that
    /// every change of the selection replaces them with a new list of the selected items, which a
    /// two-way binding hands to the view model.
    /// </summary>
    public class MultipleSelectionListBoxNormal : ListBox
    {
        /// <summary>
        /// The stored choices.
        /// </summary>
        public static readonly DependencyProperty MultipleSelectItemsProperty =
            DependencyProperty.Register("MultipleSelectItems", typeof(IList), typeof(MultipleSelectionListBoxNormal),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public MultipleSelectionListBoxNormal()
        {
            this.SelectionMode = SelectionMode.Multiple;
            this.SelectionChanged += this.OnSelectionChanged;
        }

        public IList MultipleSelectItems
        {
            get { return (IList)this.GetValue(MultipleSelectItemsProperty); }
            set { this.SetValue(MultipleSelectItemsProperty, value); }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Before the list has loaded, the selection does not yet show the stored choices.
            if (this.IsLoaded)
            {
                this.MultipleSelectItems = new ArrayList(this.SelectedItems);
            }
        }
    }
}
