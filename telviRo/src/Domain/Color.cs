using System;

namespace telviRo.Domain
{
    /// <summary>
    /// The colour of a stroke or of a fill on the body diagram, by its channels, so it can be
    /// serialized with the annotations.
    /// </summary>
    [Serializable]
    public sealed class Color
    {
        #region Properties

        /// <summary>
        /// Gets or sets the alpha channel.
        /// </summary>
        public byte Alpha { get; set; }

        /// <summary>
        /// Gets or sets the red channel.
        /// </summary>
        public byte Red { get; set; }

        /// <summary>
        /// Gets or sets the green channel.
        /// </summary>
        public byte Green { get; set; }

        /// <summary>
        /// Gets or sets the blue channel.
        /// </summary>
        public byte Blue { get; set; }

        #endregion
    }
}
