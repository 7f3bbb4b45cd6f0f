/*
 * Defines a ScrollViewer subclass whose default theme style is looked up by its own type rather
 * than ScrollViewer's.
 */
using System.Windows;
using System.Windows.Controls;

namespace telviRo.Presentation.Generic
{
    public class StyledScrollViewer : ScrollViewer
    {
        static StyledScrollViewer()
        {
            // This runs once per type, so every instance picks up a theme style keyed to
            // StyledScrollViewer.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(StyledScrollViewer), new FrameworkPropertyMetadata(typeof(StyledScrollViewer)));
        }
    }
}
