using System;

namespace telviRo.Domain
{
    /// <summary>
    /// A body region marked burnt on the rule of nines diagram, with the degree of the burn.
    /// </summary>
    [Serializable]
    public sealed class RuleOf9Annotation
    {
        #region Properties

        /// <summary>
        /// Gets or sets the body region marked.
        /// </summary>
        public int BodyPart { get; set; }

        /// <summary>
        /// Gets or sets the degree of the burn (1 to 3).
        /// </summary>
        public int DegreeOfBurn { get; set; }

        #endregion
    }
}
