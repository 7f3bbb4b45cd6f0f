using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// Layout of a dynamic page: its groups of sections.
    /// </summary>
    public class LayoutData
    {
        public LayoutData()
        {
            this.SectionsData = new List<SectionData>();
        }

        public List<SectionData> SectionsData { get; set; }
    }
}
