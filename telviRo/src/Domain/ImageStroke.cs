using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace telviRo.Domain
{
    /// <summary>
    /// Describes a set of connected strokes on an ink canvas.
    /// </summary>
    [Serializable]
    public sealed class ImageStroke
    {
        /// <summary>
        /// The class is [Serializable], so every field here is serialized along with the image
        /// strokes. Any added field must be of a serializable type.
        /// </summary>
        private int backgroundImageId;

        /// <summary>
        /// The background image id that this stroke is for
        /// </summary>
        public int BackgroundImageId
        {
            get { return backgroundImageId; }
            set { backgroundImageId = value; }
        }
        
        /// <summary>
        /// Gets or sets the burn ostomy strokes.
        /// </summary>
        public Point[][] BurnStrokes
        { get; set; }

        /// <summary>
        /// Gets or sets the thickness collection.
        /// </summary>
        public Collection<Size> ThicknessCollection
        { get { return thicknessCollection; } set { thicknessCollection = value; } }

        /// <summary>
        /// Gets or sets the color collection.
        /// </summary>
        public Collection<Color> StrokeColorCollection
        { get { return strokeColorCollection; } set { strokeColorCollection = value; } }

        /// <summary>
        /// Gets or sets the fill color collection.
        /// </summary>
        public Collection<Color> FillColorCollection
        { get { return fillColorCollection; } set { fillColorCollection = value; } }

        /// <summary>
        /// The collections start empty, so their getters return null only if a setter assigns null.
        /// BurnStrokes has no initializer and is null until set. Nothing here keeps collection
        /// counts equal to the number of strokes.
        /// </summary>
        private Collection<Size> thicknessCollection = new Collection<Size>();

        private Collection<Color> strokeColorCollection = new Collection<Color>();

        private Collection<Color> fillColorCollection = new Collection<Color>();
    }
}
