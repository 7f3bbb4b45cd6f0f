using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace telviRo.Presentation.UserControls
{
    /// <summary>
    /// List box for choosing several lookup values. <see cref="MultipleSelectItems"/> holds the
    /// stored choices: they are copied into the selection each time the list loads, and after that
    /// every change of the selection replaces them with a new list of the selected items, which a
    /// two-way binding hands to the view model (a lookup column's property, or a view model's
    /// IEnumerable&lt;object&gt; of the chosen rows).
    /// </summary>
    public class MultipleSelectionListBoxNormal : ListBox
    {
        /// <summary>
        /// The stored choices.
        /// </summary>
        public static readonly DependencyProperty MultipleSelectItemsProperty =
            DependencyProperty.Register("MultipleSelectItems", typeof(IList), typeof(MultipleSelectionListBoxNormal),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private bool isCopying;

        public MultipleSelectionListBoxNormal()
        {
            this.SelectionMode = SelectionMode.Multiple;
            this.Loaded += this.OnLoaded;
            this.SelectionChanged += this.OnSelectionChanged;
        }

        public IList MultipleSelectItems
        {
            get { return (IList)this.GetValue(MultipleSelectItemsProperty); }
            set { this.SetValue(MultipleSelectItemsProperty, value); }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var stored = this.MultipleSelectItems;
            this.isCopying = true;
            this.SelectedItems.Clear();
            if (stored != null)
            {
                foreach (var item in stored.Cast<object>().ToList())
                {
                    this.SelectedItems.Add(item);
                }
            }

            this.isCopying = false;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Before the list has loaded, or while the stored choices are copied in, the selection
            // does not yet show them.
            if (this.IsLoaded && !this.isCopying)
            {
                this.MultipleSelectItems = this.SelectedItems.Cast<object>().ToList();
            }
        }
    }
}
