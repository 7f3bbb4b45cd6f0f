using System;
using System.Windows;

namespace telviRo.Domain
{
    /// <summary>
    /// A text note written on the body diagram.
    /// </summary>
    [Serializable]
    public sealed class TextAnnotation
    {
        #region Properties

        /// <summary>
        /// Gets or sets the text of the note.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the top left corner of the note on the diagram.
        /// </summary>
        public Point Location { get; set; }

        #endregion
    }
}
