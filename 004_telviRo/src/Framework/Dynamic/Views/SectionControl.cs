using System.Collections.Generic;
using System.Windows.Controls;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// One section of a dynamic chart page. Its items are the descriptions of the section's
    /// controls, which the page's data templates turn into controls.
    /// </summary>
    public class SectionControl : ItemsControl
    {
        #region Data members
        private List<DynamicControlData> controls;
        #endregion

        #region Properties
        public string SectionId { get; set; }

        /// <summary>
        /// The descriptions of the section's controls, shown in list order (the page builder
        /// sorts them by Ordinal).
        /// </summary>
        public List<DynamicControlData> Controls
        {
            get { return this.controls; }
            set
            {
                this.controls = value;
                this.ItemsSource = value;
            }
        }
        #endregion
    }
}
