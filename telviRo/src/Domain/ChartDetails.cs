namespace telviRo.Domain
{
    using Framework;

    /// <summary>
    /// Defines the <see cref="ChartDetails" />
    /// </summary>
    public class ChartDetails : Model
    {
        /// <summary>
        /// Defines the chartTitle
        /// </summary>
        private string chartTitle;

        /// <summary>
        /// Gets or sets the ChartId
        /// </summary>
        public int ChartId { get; set; }

        /// <summary>
        /// Gets or sets the ChartTitle
        /// </summary>
        public string ChartTitle
        {
            // Only ChartTitle raises a notification; every other property in this class is
            // auto-implemented and changes silently.
            get { return chartTitle; }
            set
            {
                chartTitle = value;
                RaisePropertyChanged("ChartTitle");
            }
        }

        /// <summary>
        /// Gets or sets the Location
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the Gender
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// Gets or sets the PRID
        /// </summary>
        public decimal PRID { get; set; }

        /// <summary>
        /// Gets or sets the PTID
        /// </summary>
        public decimal PTID { get; set; }

        /// <summary>
        /// Gets or sets the SelectedEventId
        /// </summary>
        public decimal SelectedEventId { get; set; }

        /// <summary>
        /// Gets or sets the SelectedProcedure
        /// </summary>
        public string SelectedProcedure { get; set; }

        /// <summary>
        /// Gets or sets the RelatedPatientPRID
        /// </summary>
        public decimal RelatedPatientPRID { get; set; }

        /// <summary>
        /// Gets or sets the RelatedPatientPTID
        /// </summary>
        public decimal RelatedPatientPTID { get; set; }

        /// <summary>
        /// Gets or sets the RelationshipId
        /// </summary>
        public decimal RelationshipId { get; set; }

        /// <summary>
        /// Gets or sets the DispatchId
        /// </summary>
        public string DispatchId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsNewChart
        /// </summary>
        public bool IsNewChart { get; set; }

        /// <summary>
        /// Gets or sets the Dose
        /// </summary>
        public string Dose { get; set; }

        /// <summary>
        /// Gets or sets the CitizenOf
        /// </summary>
        public int CitizenOf { get; set; }

        /// <summary>
        /// Gets or sets the SkinFindings
        /// </summary>
        public string SkinFindings { get; set; }

        /// <summary>
        /// Gets or sets the HeadFindings
        /// </summary>
        public string HeadFindings { get; set; }

        /// <summary>
        /// Gets or sets the ChestFindings
        /// </summary>
        public string ChestFindings { get; set; }

        /// <summary>
        /// Gets or sets the NeckFindings
        /// </summary>
        public string NeckFindings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsOpenedFromCad
        /// </summary>
        public bool IsOpenedFromCad { get; set; }

        /// <summary>
        /// Gets or sets the RecHospId
        /// </summary>
        public decimal RecHospId { get; set; }

        /// <summary>
        /// Gets or sets the Seq
        /// </summary>
        public decimal Seq { get; set; }
    }
}
