/*
 * Gives this scroll viewer its own default style key, so WPF resolves a theme style keyed to
 * StyledScrollViewer.
 */
using System.Windows;
using System.Windows.Controls;

namespace telviRo.Presentation.GenericsForNightModeResolution
{
    public class StyledScrollViewer : ScrollViewer
    {
        static StyledScrollViewer()
        {
            // Without this override, the control would keep using ScrollViewer's default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StyledScrollViewer), new FrameworkPropertyMetadata(typeof(StyledScrollViewer)));
        }
    }
}
