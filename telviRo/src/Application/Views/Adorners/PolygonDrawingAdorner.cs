using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

using telviRo.Application.ViewModels;

namespace telviRo.Application.Views.Adorners
{
    /// <summary>
    /// Draws polygonGeometry as a maroon outline, 0.5 wide, over the adorned element.
    /// </summary>
    public class PolygonDrawingAdorner : DrawingAdorner
    {
        private System.Windows.Media.SolidColorBrush renderBrush;
        private System.Windows.Media.PathGeometry polygonGeometry; 

        /// <summary>
        /// Initializes a new instance of the PolygonDrawingAdorner class: the region is the closed
        /// polygon through the given points, inside the box of location and size.
        /// </summary>
        public PolygonDrawingAdorner(UIElement adornedElement, HumanBodyPart bodyPart, Point location, Size size, Point[] points)
            : base(adornedElement, bodyPart, location, size)
        {
            var figure = new PathFigure { StartPoint = points[0], IsClosed = true, IsFilled = true };
            figure.Segments.Add(new PolyLineSegment(points.Skip(1), true));
            this.polygonGeometry = new PathGeometry(new[] { figure });
        }

        /// <summary>
        /// The polygon, so strokes are shown and counted only inside it.
        /// </summary>
        protected override Geometry RegionGeometry
        {
            get { return this.polygonGeometry; }
        }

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
