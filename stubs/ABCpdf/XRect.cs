// Stand-in for ABCpdf 10's XRect (a rectangle on a page, in points).
using System.Globalization;

namespace WebSupergoo.ABCpdf10
{
    /// <summary>
    /// A rectangle on a page, in points from the bottom left corner.
    /// </summary>
    public class XRect
    {
        /// <summary>
        /// Gets or sets the left edge.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the bottom edge.
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// Gets or sets the right edge.
        /// </summary>
        public double Right { get; set; }

        /// <summary>
        /// Gets or sets the top edge.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public double Width
        {
            get { return this.Right - this.Left; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Height
        {
            get { return this.Top - this.Bottom; }
        }

        /// <summary>
        /// Gets or sets the rectangle as "left bottom right top"; two corners in any order.
        /// </summary>
        public string String
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", this.Left, this.Bottom, this.Right, this.Top);
            }

            set
            {
                string[] parts = value.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                double x1 = double.Parse(parts[0], CultureInfo.InvariantCulture), y1 = double.Parse(parts[1], CultureInfo.InvariantCulture);
                double x2 = double.Parse(parts[2], CultureInfo.InvariantCulture), y2 = double.Parse(parts[3], CultureInfo.InvariantCulture);
                this.Left = System.Math.Min(x1, x2);
                this.Right = System.Math.Max(x1, x2);
                this.Bottom = System.Math.Min(y1, y2);
                this.Top = System.Math.Max(y1, y2);
            }
        }
    }
}
