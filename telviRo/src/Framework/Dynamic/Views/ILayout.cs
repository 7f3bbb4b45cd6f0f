/*
 * Pairs a view's layout data with its sections, keyed by name.
 */
using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    public interface ILayout
    {
        LayoutData LayoutData { get; set; }
        Dictionary<string, object> Sections { get; set; }
    }
}
