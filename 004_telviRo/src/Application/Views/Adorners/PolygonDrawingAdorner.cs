using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace telviRo.Application.Views.Adorners
{
    /// <summary>
    /// Draws polygonGeometry as a maroon outline, 0.5 wide, over the adorned element.
    /// </summary>
    public class PolygonDrawingAdorner : DrawingAdorner
    {
        private System.Windows.Media.SolidColorBrush renderBrush;
        private System.Windows.Media.PathGeometry polygonGeometry; 

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The transparent fill is created once and reused; it still makes the inside of the
            // polygon take part in hit testing.
            if (renderBrush == null)
            {
                renderBrush = new SolidColorBrush(Colors.Transparent);
            }

            var srb = new SolidColorBrush(Colors.Maroon);
            Pen thePen = new Pen(srb, 0.5);
            drawingContext.DrawGeometry(renderBrush, thePen, this.polygonGeometry);
        }
    }
}
