using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace telviRo.Domain
{
    /// <summary>
    /// The burns drawn on one body region of the total body surface area diagram, each stroke
    /// with its colour by channel (the colour tells the degree of the burn).
    /// </summary>
    [Serializable]
    public sealed class TBSAAnnotation
    {
        #region Properties

        /// <summary>
        /// Gets or sets the body region drawn on.
        /// </summary>
        public int BodyPart { get; set; }

        /// <summary>
        /// Gets or sets the points of each stroke.
        /// </summary>
        public Point[][] BurnStrokes { get; set; }

        /// <summary>
        /// Gets or sets the alpha channel of each stroke's colour.
        /// </summary>
        public Collection<byte> ACollection { get; set; }

        /// <summary>
        /// Gets or sets the red channel of each stroke's colour.
        /// </summary>
        public Collection<byte> RCollection { get; set; }

        /// <summary>
        /// Gets or sets the green channel of each stroke's colour.
        /// </summary>
        public Collection<byte> GCollection { get; set; }

        /// <summary>
        /// Gets or sets the blue channel of each stroke's colour.
        /// </summary>
        public Collection<byte> BCollection { get; set; }

        #endregion
    }
}
