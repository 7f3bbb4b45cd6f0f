namespace telviRo.Application.Views.Adorners
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using telviRo.Application.ViewModels;

    /// <summary>
    /// Freehand drawing over a region of the body diagram. For the TBSA burn assessment each body
    /// region has one, and the burn strokes drawn in it give the burnt share of the region: the
    /// strokes of each degree (yellow first, orange second, red third) are joined, clipped to the
    /// region, and their area against the region's area scales the region's BurnPercentage. Over
    /// the whole body it holds the freehand annotations, with the filled shapes attached to
    /// strokes.
    /// </summary>
    public class DrawingAdorner : Adorner, IBurntBodyAreaAdorner
    {
        /// <summary>
        /// These colours tell the burn degrees apart, as in <see cref="BurntBodyAreaAdorner"/>.
        /// </summary>
        private static readonly Color firstDegreeBurn = Colors.Yellow;
        private static readonly Color secondDegreeBurn = Colors.Orange;
        private static readonly Color thirdDegreeBurn = Colors.Red;

        private readonly InkPresenter inkPresenter;
        private Stroke currentStroke;
        private SolidColorBrush renderBrush;

        #region Properties

        public HumanBodyPart BodyPartId { get; set; }

        public string BodyPartName { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public bool IsSubBodyPart { get; set; }

        public bool HasSubBodyPart { get; set; }

        public bool IsAssessed { get; set; }

        public bool IsAnterior { get; set; }

        public double BurnPercentage { get; set; }

        public double BodyPercentage { get; set; }

        public double FirstDegreePercentage { get; set; }

        public double SecondDegreePercentage { get; set; }

        public double ThirdDegreePercentage { get; set; }

        public SolidColorBrush RenderBrush
        {
            get { return this.renderBrush; }
            set { this.renderBrush = value; }
        }

        /// <summary>
        /// The strokes drawn in the region.
        /// </summary>
        public StrokeCollection BurnStrokes { get; private set; }

        /// <summary>
        /// The filled shape laid over a closed stroke with the fill tool.
        /// </summary>
        public Dictionary<Stroke, Polygon> ShapeAttachedToStroke { get; private set; }

        /// <summary>
        /// Colour and thickness of the next stroke.
        /// </summary>
        public DrawingAttributes DrawingAttributes { get; set; }

        /// <summary>
        /// Size of the eraser.
        /// </summary>
        public EraserSize EraserSize { get; set; }

        /// <summary>
        /// Called after the burnt shares change.
        /// </summary>
        public Action UpdateBurnAssessment { get; set; }

        /// <summary>
        /// The outline of the region; strokes are shown and counted only inside it.
        /// </summary>
        protected virtual Geometry RegionGeometry
        {
            get { return new RectangleGeometry(new Rect(this.Location, this.Size)); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the DrawingAdorner class.
        /// </summary>
        public DrawingAdorner(UIElement adornedElement, HumanBodyPart bodyPart, Point location, Size size)
            : base(adornedElement)
        {
            this.BodyPartId = bodyPart;
            this.Location = location;
            this.Size = size;
            this.IsClipEnabled = true;
            this.RenderBrush = new SolidColorBrush(Colors.Transparent);
            this.EraserSize = EraserSize.Medium;
            this.DrawingAttributes = new DrawingAttributes { Color = thirdDegreeBurn, Width = 5, Height = 5 };
            this.BurnStrokes = new StrokeCollection();
            this.ShapeAttachedToStroke = new Dictionary<Stroke, Polygon>();
            this.BurnStrokes.StrokesChanged += this.OnStrokesChanged;

            this.inkPresenter = new InkPresenter { Strokes = this.BurnStrokes, IsHitTestVisible = false };
            this.AddVisualChild(this.inkPresenter);
        }

        #region Drawing

        /// <summary>
        /// Starts a stroke at the given point with the current colour and thickness.
        /// </summary>
        public void BeginStroke(Point point)
        {
            this.currentStroke = new Stroke(new StylusPointCollection { new StylusPoint(point.X, point.Y) }, this.DrawingAttributes.Clone());
            this.BurnStrokes.Add(this.currentStroke);
        }

        /// <summary>
        /// Continues the stroke begun last.
        /// </summary>
        public void ContinueStroke(Point point)
        {
            if (this.currentStroke != null)
            {
                this.currentStroke.StylusPoints.Add(new StylusPoint(point.X, point.Y));
            }
        }

        /// <summary>
        /// Ends the stroke begun last.
        /// </summary>
        public void EndStroke()
        {
            this.currentStroke = null;
            this.UpdateDegrees();
        }

        /// <summary>
        /// Adds a stroke read back from a saved annotation.
        /// </summary>
        public Stroke AddStroke(Point[] points, Color color, Size thickness)
        {
            var stroke = new Stroke(new StylusPointCollection(points.Select(p => new StylusPoint(p.X, p.Y))),
                                    new DrawingAttributes { Color = color, Width = thickness.Width, Height = thickness.Height });
            this.BurnStrokes.Add(stroke);
            return stroke;
        }

        /// <summary>
        /// Erases the parts of strokes under a square eraser of <see cref="EraserSize"/> at the point.
        /// </summary>
        public void Erase(Point point)
        {
            double size = (double)(int)this.EraserSize;
            if (size > 0)
            {
                this.BurnStrokes.Erase(new[] { point }, new RectangleStylusShape(size, size));
            }
        }

        /// <summary>
        /// Lays a shape filled with the given colour over the stroke around the point.
        /// </summary>
        public void Fill(Point point, Color color)
        {
            var stroke = this.BurnStrokes.LastOrDefault(s => this.StrokeOutline(s).FillContains(point));
            if (stroke != null)
            {
                var polygon = new Polygon { Fill = new SolidColorBrush(color) };
                foreach (var stylusPoint in stroke.StylusPoints)
                {
                    polygon.Points.Add(new Point(stylusPoint.X, stylusPoint.Y));
                }

                this.ShapeAttachedToStroke[stroke] = polygon;
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// The burn degrees (1, 2 or 3) that have strokes in the region.
        /// </summary>
        public IEnumerable<int> GetBurnTypes()
        {
            return this.BurnStrokes.Select(s => BurnType(s.DrawingAttributes.Color)).Where(t => t > 0).Distinct().OrderBy(t => t).ToList();
        }

        #endregion

        #region IAdorner Members

        /// <summary>
        /// Whether the point lies in the region.
        /// </summary>
        public virtual bool Contains(Point location)
        {
            return this.RegionGeometry.FillContains(location);
        }

        /// <summary>
        /// Removes every stroke and filled shape.
        /// </summary>
        public void Clear()
        {
            this.ShapeAttachedToStroke.Clear();
            this.BurnStrokes.Clear();
            this.InvalidateVisual();
        }

        #endregion

        #region Visual

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.inkPresenter;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            this.inkPresenter.Measure(constraint);
            return this.AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.inkPresenter.Clip = this.RegionGeometry;
            this.inkPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// Draws the filled shapes and the region's outline; the strokes are drawn by the ink
        /// presenter above them.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.PushClip(this.RegionGeometry);
            foreach (var shape in this.ShapeAttachedToStroke.Values)
            {
                var figure = new PathFigure { StartPoint = shape.Points.FirstOrDefault(), IsClosed = true, IsFilled = true };
                figure.Segments.Add(new PolyLineSegment(shape.Points.Skip(1), true));
                drawingContext.DrawGeometry(shape.Fill, null, new PathGeometry(new[] { figure }));
            }

            drawingContext.Pop();
            drawingContext.DrawRectangle(this.RenderBrush, new Pen(new SolidColorBrush(Colors.Maroon), 0.5), new Rect(this.Location, this.Size));
        }

        #endregion

        private static int BurnType(Color color)
        {
            if (color == firstDegreeBurn)
            {
                return 1;
            }

            if (color == secondDegreeBurn)
            {
                return 2;
            }

            return color == thirdDegreeBurn ? 3 : 0;
        }

        private Geometry StrokeOutline(Stroke stroke)
        {
            var figure = new PathFigure { StartPoint = stroke.StylusPoints[0].ToPoint(), IsClosed = true, IsFilled = true };
            figure.Segments.Add(new PolyLineSegment(stroke.StylusPoints.Skip(1).Select(p => p.ToPoint()), true));
            return new PathGeometry(new[] { figure });
        }

        private void OnStrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            foreach (var stroke in e.Removed)
            {
                this.ShapeAttachedToStroke.Remove(stroke);
            }

            this.UpdateDegrees();
            this.InvalidateVisual();
        }

        /// <summary>
        /// Each degree's share is the region's BurnPercentage times the part of the region its
        /// strokes cover; BodyPercentage is the sum of the three.
        /// </summary>
        private void UpdateDegrees()
        {
            var region = this.RegionGeometry;
            double regionArea = region.GetArea();
            double[] shares = new double[4];
            for (int degree = 1; degree <= 3; degree++)
            {
                Geometry burnt = Geometry.Empty;
                foreach (var stroke in this.BurnStrokes.Where(s => BurnType(s.DrawingAttributes.Color) == degree))
                {
                    burnt = Geometry.Combine(burnt, stroke.GetGeometry(), GeometryCombineMode.Union, null);
                }

                double area = burnt.IsEmpty() ? 0 : Geometry.Combine(burnt, region, GeometryCombineMode.Intersect, null).GetArea();
                shares[degree] = regionArea > 0 ? Math.Round(this.BurnPercentage * Math.Min(1.0, area / regionArea), 2) : 0;
            }

            this.FirstDegreePercentage = shares[1];
            this.SecondDegreePercentage = shares[2];
            this.ThirdDegreePercentage = shares[3];
            this.BodyPercentage = shares[1] + shares[2] + shares[3];

            if (this.UpdateBurnAssessment != null)
            {
                this.UpdateBurnAssessment();
            }
        }
    }
}
