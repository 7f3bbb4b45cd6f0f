using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// A group of sections of a page layout, shown or collapsed together.
    /// </summary>
    public class SectionData
    {
        public SectionData()
        {
            this.Sections = new Dictionary<string, object>();
        }

        public string SectionId { get; set; }

        /// <summary>
        /// Binding path that decides whether the sections are visible; empty when always
        /// visible.
        /// </summary>
        public string SectionVisibleCollapsedPath { get; set; }

        /// <summary>
        /// The sections (SectionControl), by section id.
        /// </summary>
        public Dictionary<string, object> Sections { get; set; }
    }
}
