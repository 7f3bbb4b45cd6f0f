/*
 * Draws a rectangle over a body diagram element to mark one body area, filled with a colour that
 * stands for its burn degree, and keeps that area's burn percentage split by degree. SetBurnDegree
 * and Clear change the brush and the opacity, request a redraw, then call UpdateDegrees.
 * UpdateDegrees reads the brush colour back to fill the degree percentages, then fires the
 * UpdateBurnAssessment callback so the owner can recompute its totals. The brush colour is the
 * only stored record of the degree: the BurnDegree property and UpdateDegrees both derive it by
 * comparing the brush against the four colour fields. Contains hit-tests the same Location and
 * Size rectangle that OnRender draws.
 */
namespace telviRo.Application.Views.Adorners
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Media;
    using system = System;
    using System.Windows.Ink;

    using telviRo.Application.ViewModels;

    public class BurntBodyAreaAdorner : Adorner, IBurntBodyAreaAdorner
    {
        private readonly UIElement _adornedElement;

        /// <summary>
        /// Transparent marks an unburnt area. These four colours are compared by value in
        /// UpdateDegrees and BurnDegree, so changing one here changes both what is drawn and the
        /// degree that is read back.
        /// </summary>
        private readonly Color burnEraser = Colors.Transparent;
        private readonly Color firstDegreeBurn = Colors.Yellow;
        private readonly Color secondDegreeBurn = Colors.Orange;
        private readonly Color thirdDegreeBurn = Colors.Red;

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

        /// <summary>
        /// BurnPercentage is the input that UpdateDegrees copies into BodyPercentage and into
        /// exactly one degree percentage; this class never changes it.
        /// </summary>
        public double BurnPercentage { get; set; }

        public double BodyPercentage { get; set; }

        public double FirstDegreePercentage { get; set; }

        public double SecondDegreePercentage { get; set; }

        public double ThirdDegreePercentage { get; set; }

        /// <summary>
        /// Invoked unconditionally at the end of UpdateDegrees, so it must be assigned before
        /// SetBurnDegree or Clear is called.
        /// </summary>
        public Action UpdateBurnAssessment { get; set; }

        public SolidColorBrush RenderBrush
        {
            get
            {
                return renderBrush;
            }
            set
            {
                renderBrush = value;
            }
        }
        #endregion

        /// <summary>
        /// Intitializes a new instance of the BurntBodyAreaAdorner class
        /// </summary>
        /// <param name="adornedElement"></param>
        /// <param name="bodyPart"></param>
        /// <param name="location"></param>
        /// <param name="size"></param>
        public BurntBodyAreaAdorner(UIElement adornedElement, HumanBodyPart bodyPart, Point location, Size size)
            : base(adornedElement)

        {
            _adornedElement = adornedElement;
            BodyPartId = bodyPart;
            Location = location;
            Size = size;
            // Drawing is clipped to the adorned element, and the area starts fully transparent
            // until a degree is set.
            IsClipEnabled = true;
            this.Opacity = 0.0;

            RenderBrush = new SolidColorBrush(burnEraser);
        }

        /// <summary>
        /// Example: BurnPercentage 4.5 with an orange brush gives BodyPercentage 4.5,
        /// SecondDegreePercentage 4.5 and 0 for the other two. A transparent brush zeroes all four,
        /// whatever BurnPercentage holds.
        /// </summary>
        private void UpdateDegrees()
        {
            if (RenderBrush.Color == this.firstDegreeBurn)
            {
                this.BodyPercentage = BurnPercentage;
                this.FirstDegreePercentage = BurnPercentage;
                this.SecondDegreePercentage = 0;
                this.ThirdDegreePercentage = 0;
            }
            else if (RenderBrush.Color == this.secondDegreeBurn)
            {
                this.BodyPercentage = BurnPercentage;
                this.FirstDegreePercentage = 0;
                this.SecondDegreePercentage = BurnPercentage;
                this.ThirdDegreePercentage = 0;
            }
            else if (RenderBrush.Color == this.thirdDegreeBurn)
            {
                this.BodyPercentage = BurnPercentage;
                this.FirstDegreePercentage = 0;
                this.SecondDegreePercentage = 0;
                this.ThirdDegreePercentage = BurnPercentage;
            }
            else if (RenderBrush.Color == this.burnEraser)
            {
                this.BodyPercentage = 0;
                this.FirstDegreePercentage = 0;
                this.SecondDegreePercentage = 0;
                this.ThirdDegreePercentage = 0;
            }

            UpdateBurnAssessment.Invoke();
        }

        /// <summary>
        /// Choosing None gives a transparent fill but leaves opacity at 0.5, so the maroon outline
        /// stays visible; Clear also sets opacity to 0, which hides the area completely.
        /// </summary>
        public void SetBurnDegree(BurnDegree burnDegree)
        {
            SolidColorBrush brush = null;

            switch (burnDegree)
            {
                case BurnDegree.None:
                    brush = new SolidColorBrush(this.burnEraser);
                    break;
                case BurnDegree.First:
                    brush = new SolidColorBrush(this.firstDegreeBurn);
                    break;
                case BurnDegree.Second:
                    brush = new SolidColorBrush(this.secondDegreeBurn);
                    break;
                case BurnDegree.Third:
                    brush = new SolidColorBrush(this.thirdDegreeBurn);
                    break;
            }

            RenderBrush = brush;
            // Half opacity lets the body drawing show through the coloured fill.
            this.Opacity = 0.5;
            this.InvalidateVisual();

            UpdateDegrees();
        }

        public void SetBurnEraser()
        {
            Clear();
        }

        #region Properties

        /// <summary>
        /// Any brush colour other than the three burn colours, including the transparent eraser,
        /// reads as None.
        /// </summary>
        public BurnDegree BurnDegree
        {
            get
            {
                BurnDegree burndegree = BurnDegree.None;

                if (RenderBrush.Color == this.firstDegreeBurn)
                {
                    burndegree = BurnDegree.First;
                }
                else if (RenderBrush.Color == this.secondDegreeBurn)
                {
                    burndegree = BurnDegree.Second;
                }
                else if (RenderBrush.Color == this.thirdDegreeBurn)
                {
                    burndegree = BurnDegree.Third;
                }

                return burndegree;
            }
        }
        #endregion

        /// <summary>
        /// Check if the specified location exists in a given rectangle area
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public bool Contains(Point location)
        {
            // Edges count as inside: with Location (10,20) and Size 30x40 the area spans X 10 to
            // 40 and Y 20 to 60, so the point (40,60) is contained.
            return (location.X >= Location.X && location.X <= (Location.X + Size.Width)) &&
                    (location.Y >= Location.Y && location.Y <= (Location.Y + Size.Height));
        }

        public void Clear()
        {
            RenderBrush = new SolidColorBrush(burnEraser);
            this.Opacity = 0.0;
            this.InvalidateVisual();

            UpdateDegrees();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect adornedElementRect = new Rect(_adornedElement.DesiredSize);

            // A null brush is replaced with red before drawing.
            if (renderBrush == null)
            {
                this.renderBrush = new SolidColorBrush(Colors.Red);
            }

            var outsideDegreeColor = new Pen(new SolidColorBrush(Colors.Maroon), 1.0);

            // The rectangle is placed at Location with Size in the adorned element's coordinates
            // and drawn with a one-unit maroon outline.
            var rectStroke = new Rect(Size);
            rectStroke.Location = Location;

            drawingContext.DrawRectangle(this.RenderBrush, outsideDegreeColor, rectStroke);
        }
    }

    /// <summary>
    /// Adds only a Points array to the rectangle adorner. It overrides neither OnRender nor
    /// Contains, so drawing and hit testing still use the inherited Location and Size.
    /// </summary>
    public class PolygonBurntBodyAreaAdorner : BurntBodyAreaAdorner
    {
        public Point[] Points { get; set; }

        public PolygonBurntBodyAreaAdorner(UIElement adornedElement, HumanBodyPart bodyPart, Point location, Size size, Point[] points)
            : base(adornedElement, bodyPart, location, size)

        {
            this.Points = points;
        }
    }
}
