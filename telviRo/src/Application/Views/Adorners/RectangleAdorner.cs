namespace telviRo.Application.Views.Adorners
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    using telviRo.Application.ViewModels;

    /// <summary>
    /// Rectangular, selectable region of the body diagram for one body part. It stays invisible
    /// (opacity 0) until the part is selected or assessed, when the controller raises its opacity
    /// and the region is drawn filled with its brush.
    /// </summary>
    public class RectangleAdorner : Adorner, IAdorner
    {
        private SolidColorBrush renderBrush;

        #region Properties

        public HumanBodyPart BodyPartId { get; set; }

        public string BodyPartName { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public bool IsSubBodyPart { get; set; }

        public bool HasSubBodyPart { get; set; }

        public bool IsAssessed { get; set; }

        /// <summary>
        /// The views of the diagram (front, back, ...) on which this region is shown.
        /// </summary>
        public List<HumanBodyView> BelongsTo { get; set; }

        public SolidColorBrush RenderBrush
        {
            get { return this.renderBrush; }
            set { this.renderBrush = value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the RectangleAdorner class.
        /// </summary>
        public RectangleAdorner(UIElement adornedElement, HumanBodyPart bodyPart, List<HumanBodyView> belongsTo, Point location, Size size)
            : base(adornedElement)
        {
            this.BodyPartId = bodyPart;
            this.BelongsTo = belongsTo;
            this.Location = location;
            this.Size = size;
            this.IsClipEnabled = true;
            this.Opacity = 0.0;
            this.RenderBrush = new SolidColorBrush(Colors.SkyBlue);
        }

        /// <summary>
        /// Edges are inclusive, so a point on the border counts as inside.
        /// </summary>
        public bool Contains(Point location)
        {
            return (location.X >= this.Location.X && location.X <= (this.Location.X + this.Size.Width)) &&
                   (location.Y >= this.Location.Y && location.Y <= (this.Location.Y + this.Size.Height));
        }

        /// <summary>
        /// Hides the region again and forgets that it was assessed.
        /// </summary>
        public void Clear()
        {
            this.IsAssessed = false;
            this.Opacity = 0.0;
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var outline = new Pen(new SolidColorBrush(Colors.Maroon), 1.0);
            drawingContext.DrawRectangle(this.RenderBrush, outline, new Rect(this.Location, this.Size));
        }
    }
}
