using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace telviRo.Domain
{
    /// <summary>
    /// The freehand strokes drawn on one side of the body diagram, each with its thickness, its
    /// colour and the colour of the shape it encloses (null where it encloses none).
    /// </summary>
    [Serializable]
    public sealed class FreehandAnnotation
    {
        #region Fields

        private Collection<Size> thicknessCollection = new Collection<Size>();

        private Collection<Color> strokeColorCollection = new Collection<Color>();

        private Collection<Color> fillColorCollection = new Collection<Color>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the points of each stroke.
        /// </summary>
        public Point[][] BurnStrokes { get; set; }

        /// <summary>
        /// Gets the thickness of each stroke.
        /// </summary>
        public Collection<Size> ThicknessCollection
        {
            get { return this.thicknessCollection; }
        }

        /// <summary>
        /// Gets the colour of each stroke.
        /// </summary>
        public Collection<Color> StrokeColorCollection
        {
            get { return this.strokeColorCollection; }
        }

        /// <summary>
        /// Gets the fill colour of the shape each stroke encloses.
        /// </summary>
        public Collection<Color> FillColorCollection
        {
            get { return this.fillColorCollection; }
        }

        #endregion
    }
}
