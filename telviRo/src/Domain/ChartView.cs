namespace telviRo.Domain
{
    using Framework;

    /// <summary>
    /// Defines the <see cref="ChartView" />
    /// </summary>
    public class ChartView : Model
    {
        /// <summary>
        /// Defines the chartNo
        /// </summary>
        private string chartNo;

        /// <summary>
        /// Defines the patientName
        /// </summary>
        private string patientName;

        /// <summary>
        /// Defines the dispatchId
        /// </summary>
        private string dispatchId;

        /// <summary>
        /// Defines the displayText
        /// </summary>
        private string displayText;

        /// <summary>
        /// Defines the windowTitle
        /// </summary>
        private string windowTitle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartView"/> class.
        /// </summary>
        public ChartView()
        {
        }

        /// <summary>
        /// Gets or sets the ChartNo
        /// </summary>
        public string ChartNo
        {
            // Each setter notifies bound screens on every assignment, including when the value is
            // unchanged.
            get { return chartNo; }
            set
            {
                chartNo = value;
                RaisePropertyChanged("ChartNo");
            }
        }

        /// <summary>
        /// Gets or sets the PatientName
        /// </summary>
        public string PatientName
        {
            get { return patientName; }
            set
            {
                patientName = value;
                RaisePropertyChanged("PatientName");
            }
        }

        /// <summary>
        /// Gets or sets the DispatchId
        /// </summary>
        public string DispatchId
        {
            get { return dispatchId; }
            set
            {
                dispatchId = value;
                RaisePropertyChanged("DispatchId");
            }
        }

        /// <summary>
        /// Gets or sets the DisplayText
        /// </summary>
        public string DisplayText
        {
            get { return displayText; }
            set
            {
                displayText = value;
                RaisePropertyChanged("DisplayText");
            }
        }

        /// <summary>
        /// Gets or sets the WindowTitle
        /// </summary>
        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }
    }
}
