namespace telviRo.Domain
{
    using Framework;

    /// <summary>
    /// Defines the <see cref="DispatchDetails" />
    /// </summary>
    public class DispatchDetails : Model
    {
        /// <summary>
        /// Gets or sets the PRID
        /// </summary>
        public decimal PRID { get; set; }

        /// <summary>
        /// Gets or sets the PTID
        /// </summary>
        public decimal PTID { get; set; }

        /// <summary>
        /// Gets or sets the RelationshipId
        /// </summary>
        public decimal RelationshipId { get; set; }

        /// <summary>
        /// Gets or sets the DispatchId
        /// </summary>
        public string DispatchId { get; set; }
    }
}
