namespace telviRo.Domain
{
    using System;

    using Application;
    using Framework;



    /// <summary>
    /// Defines the <see cref="BasicVital" />.
    /// </summary>
    public class BasicVital : Model
    {
        /// <summary>
        /// These three display strings are set from outside and are never derived from GCSE, GCSM
        /// or GCSV here, so changing a score does not update its display text.
        /// </summary>
        private string gcseDisplay;
        private string gcsmDisplay;
        private string gcsvDisplay;
        #region Fields

        /// <summary>
        /// Defines the vitalsId.
        /// </summary>
        private decimal vitalsId;

        /// <summary>
        /// Defines the prId.
        /// </summary>
        private decimal prId;

        /// <summary>
        /// Defines the eventId.
        /// </summary>
        private decimal eventId;

        /// <summary>
        /// Defines the heartRate.
        /// </summary>
        private string heartRate;

        /// <summary>
        /// Defines the rhythmCoded.
        /// </summary>
        private decimal rhythmCoded;

        /// <summary>
        /// Defines the score.
        /// </summary>
        private Nullable<decimal> score;

        /// <summary>
        /// Defines the rhythmId.
        /// </summary>
        private decimal rhythmId;

        /// <summary>
        /// Defines the regularity.
        /// </summary>
        private decimal regularity;

        /// <summary>
        /// Defines the method.
        /// </summary>
        private decimal method;

        /// <summary>
        /// Defines the mAP.
        /// </summary>
        private Nullable<decimal> mAP;

        /// <summary>
        /// Defines the effort.
        /// </summary>
        private decimal effort;

        /// <summary>
        /// Defines the bloodPressureSystolic.
        /// </summary>
        private string bloodPressureSystolic;

        /// <summary>
        /// Defines the bloodPressureDiastolic.
        /// </summary>
        private string bloodPressureDiastolic;

        /// <summary>
        /// Defines the respiration.
        /// </summary>
        private string respiration;

        /// <summary>
        /// Defines the sAO2.
        /// </summary>
        private string sAO2;

        /// <summary>
        /// Defines the gCSE.
        /// </summary>
        private decimal gCSE;

        /// <summary>
        /// Defines the gCSM.
        /// </summary>
        private decimal gCSM;

        /// <summary>
        /// Defines the gCSV.
        /// </summary>
        private decimal gCSV;

        /// <summary>
        /// Defines the qualifier.
        /// </summary>
        private decimal qualifier;

        /// <summary>
        /// Defines the pain.
        /// </summary>
        private Nullable<decimal> pain;

        /// <summary>
        /// Defines the glucose.
        /// </summary>
        private string glucose;

        /// <summary>
        /// Defines the comments.
        /// </summary>
        private string comments;

        /// <summary>
        /// Defines the painQuality.
        /// </summary>
        private PainQuality painQuality;

        /// <summary>
        /// Defines the protocol.
        /// </summary>
        private Nullable<decimal> protocol;

        /// <summary>
        /// Defines the assessedBy.
        /// </summary>
        private decimal assessedBy;

        /// <summary>
        /// Defines the dateTime.
        /// </summary>
        private DateTime dateTime;

        /// <summary>
        /// Defines the displayTime.
        /// </summary>
        private string displayTime;

        /// <summary>
        /// Defines the effortString.
        /// </summary>
        private string effortString;

        /// <summary>
        /// Defines the qualifierString.
        /// </summary>
        private string qualifierString;

        /// <summary>
        /// Defines the ecgMethodString.
        /// </summary>
        private string ecgMethodString;

        /// <summary>
        /// Defines the ecgType.
        /// </summary>
        private decimal ecgType;

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="BasicVital"/> class.
        /// </summary>
        public BasicVital()
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the EcgType.
        /// </summary>
        public decimal EcgType
        {
            get
            {
                return this.ecgType;
            }
            set
            {
                // Every setter in this class raises its notification on each assignment, even when
                // the new value equals the old one.
                this.ecgType = value;
                this.RaisePropertyChanged("EcgType");
            }
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public decimal VitalsId
        {
            get { return this.vitalsId; }
            set
            {
                this.vitalsId = value;
                this.RaisePropertyChanged("VitalsId");
            }
        }


        /// <summary>
        /// Gets or sets the PRId.
        /// </summary>
        public decimal PRId
        {
            get { return this.prId; }
            set
            {
                this.prId = value;
                this.RaisePropertyChanged("PRId");
            }
        }


        /// <summary>
        /// Gets or sets the EventId.
        /// </summary>
        public decimal EventId
        {
            get { return this.eventId; }
            set
            {
                this.eventId = value;
                this.RaisePropertyChanged("EventId");
            }
        }


        /// <summary>
        /// Gets or sets the HeartRate.
        /// </summary>
        public string HeartRate
        {
            get { return this.heartRate; }
            set
            {
                this.heartRate = value;
                this.RaisePropertyChanged("HeartRate");
            }
        }

        /// <summary>
        /// Gets or sets the Rhythm Id.
        /// </summary>
        public decimal RhythmId
        {
            get { return this.rhythmId; }
            set
            {
                this.rhythmId = value;
                this.RaisePropertyChanged("RhythmId");
            }
        }


        /// <summary>
        /// Gets or sets the RhythmCoded.
        /// </summary>
        public decimal RhythmCoded
        {
            get { return this.rhythmCoded; }
            set
            {
                this.rhythmCoded = value;
                this.RaisePropertyChanged("RhythmCoded");
            }
        }


        /// <summary>
        /// Gets or sets the Regularity.
        /// </summary>
        public decimal Regularity
        {
            get { return this.regularity; }
            set
            {
                this.regularity = value;
                this.RaisePropertyChanged("Regularity");
            }
        }


        /// <summary>
        /// Gets or sets the BloodPressureSystolic.
        /// </summary>
        public string BloodPressureSystolic
        {
            get { return this.bloodPressureSystolic; }
            set
            {
                this.bloodPressureSystolic = value;
                this.RaisePropertyChanged("BloodPressureSystolic");
            }
        }


        /// <summary>
        /// Gets or sets the BloodPressureDiastolic.
        /// </summary>
        public string BloodPressureDiastolic
        {
            get { return this.bloodPressureDiastolic; }
            set
            {
                this.bloodPressureDiastolic = value;
                this.RaisePropertyChanged("BloodPressureDiastolic");
            }
        }


        /// <summary>
        /// Gets or sets the Method.
        /// </summary>
        public decimal Method
        {
            get { return this.method; }
            set
            {
                this.method = value;
                this.RaisePropertyChanged("Method");
            }
        }


        /// <summary>
        /// Gets or sets the MAP.
        /// </summary>
        public Nullable<decimal> MAP
        {
            get { return this.mAP; }
            set
            {
                this.mAP = value;
                // The notification name comes from StringDeclarations.MAP, so renaming this
                // property does not change what bound screens listen for.
                this.RaisePropertyChanged(StringDeclarations.MAP);
            }
        }


        /// <summary>
        /// Gets or sets the Respiration.
        /// </summary>
        public string Respiration
        {
            get { return this.respiration; }
            set
            {
                this.respiration = value;
                this.RaisePropertyChanged("Respiration");
            }
        }


        /// <summary>
        /// Gets or sets the Effort.
        /// </summary>
        public decimal Effort
        {
            get { return this.effort; }
            set
            {
                this.effort = value;
                this.RaisePropertyChanged("Effort");
            }
        }


        /// <summary>
        /// Gets or sets the EffortString.
        /// </summary>
        public string EffortString
        {
            get { return this.effortString; }
            set
            {
                this.effortString = value;
                // EffortString, QualifierString and ECGMethodString are set separately from
                // Effort, Qualifier and Method and do not follow them.
                this.RaisePropertyChanged("EffortString");
            }
        }


        /// <summary>
        /// Gets or sets the QualifierString.
        /// </summary>
        public string QualifierString
        {
            get { return this.qualifierString; }
            set
            {
                this.qualifierString = value;
                this.RaisePropertyChanged("QualifierString");
            }
        }


        /// <summary>
        /// Gets or sets the EC GMethodString.
        /// </summary>
        public string ECGMethodString
        {
            get { return this.ecgMethodString; }
            set
            {
                this.ecgMethodString = value;
                this.RaisePropertyChanged("ECGMethodString");
            }
        }


        /// <summary>
        /// Gets or sets the SAO2.
        /// </summary>
        public string SAO2
        {
            get { return this.sAO2; }
            set
            {
                this.sAO2 = value;
                this.RaisePropertyChanged("SAO2");
            }
        }


        /// <summary>
        /// Gets or sets the GCSE.
        /// </summary>
        public decimal GCSE
        {
            get { return this.gCSE; }
            set
            {
                this.gCSE = value;
                this.RaisePropertyChanged("GCSE");
            }
        }


        /// <summary>
        /// Gets or sets the GCSM.
        /// </summary>
        public decimal GCSM
        {
            get { return this.gCSM; }
            set
            {
                this.gCSM = value;
                this.RaisePropertyChanged("GCSM");
            }
        }


        /// <summary>
        /// Gets or sets the GCSV.
        /// </summary>
        public decimal GCSV
        {
            get { return this.gCSV; }
            set
            {
                this.gCSV = value;
                this.RaisePropertyChanged("GCSV");
            }
        }


        /// <summary>
        /// Gets or sets the Qualifier.
        /// </summary>
        public decimal Qualifier
        {
            get { return this.qualifier; }
            set
            {
                this.qualifier = value;
                this.RaisePropertyChanged("Qualifier");
            }
        }


        /// <summary>
        /// Gets or sets the Score.
        /// </summary>
        public Nullable<decimal> Score
        {
            get { return this.score; }
            set
            {
                this.score = value;
                this.RaisePropertyChanged("Score");
            }
        }


        /// <summary>
        /// Gets or sets the Pain.
        /// </summary>
        public Nullable<decimal> Pain
        {
            get { return this.pain; }
            set
            {
                this.pain = value;
                // The notification name comes from ColumnStringDeclarations.PAIN rather than a
                // literal.
                this.RaisePropertyChanged(ColumnStringDeclarations.PAIN);
            }
        }


        /// <summary>
        /// Gets or sets the Glucose.
        /// </summary>
        public string Glucose
        {
            get { return this.glucose; }
            set
            {
                this.glucose = value;
                this.RaisePropertyChanged("Glucose");
            }
        }


        /// <summary>
        /// Gets or sets the Comments.
        /// </summary>
        public string Comments
        {
            get { return this.comments; }
            set
            {
                this.comments = value;
                this.RaisePropertyChanged("Comments");
            }
        }


        /// <summary>
        /// Gets or sets the PainQuality.
        /// </summary>
        public PainQuality PainQuality
        {
            get { return this.painQuality; }
            set
            {
                this.painQuality = value;
                // Only the reference swap is announced; edits made inside the PainQuality object
                // raise their notifications on that object, not on this vital.
                this.RaisePropertyChanged("PainQuality");
            }
        }


        /// <summary>
        /// Gets or sets the Protocol.
        /// </summary>
        public Nullable<decimal> Protocol
        {
            get { return this.protocol; }
            set
            {
                this.protocol = value;
                this.RaisePropertyChanged("Protocol");
            }
        }


        /// <summary>
        /// Gets or sets the AssessedBy.
        /// </summary>
        public decimal AssessedBy
        {
            get { return this.assessedBy; }
            set
            {
                this.assessedBy = value;
                this.RaisePropertyChanged("AssessedBy");
            }
        }


        /// <summary>
        /// Gets or sets the Time.
        /// </summary>
        public DateTime DateTime
        {
            get { return this.dateTime; }
            set
            {
                this.dateTime = value;
                // DateTime and DisplayTime are set independently; nothing here keeps the display
                // text in step with the timestamp.
                this.RaisePropertyChanged("DateTime");
            }
        }

        /// <summary>
        /// Gets or sets the DisplayTime.
        /// </summary>
        public string DisplayTime
        {
            get { return this.displayTime; }
            set
            {
                this.displayTime = value;
                this.RaisePropertyChanged("DisplayTime");
            }
        }


        /// <summary>
        /// Gets the BP.
        /// </summary>
        public string BP
        {
            // BP is computed on each read and raises no notification, so a binding shows a changed
            // pressure only when something else refreshes it.
            get { return string.Format("{0}/{1}", this.BloodPressureSystolic, this.BloodPressureDiastolic); }
        }
        /// <summary>
        /// Gets or sets the GCSEDisplay.
        /// </summary>
        public string GCSEDisplay
        {
            get
            {
                return gcseDisplay;
            }
            set
            {
                gcseDisplay = value;
                this.RaisePropertyChanged("GCSEDisplay");
            }
        }

        /// <summary>
        /// Gets or sets the GCSMDisplay.
        /// </summary>
        public string GCSMDisplay
        {
            get
            {
                return gcsmDisplay;
            }
            set
            {
                gcsmDisplay = value;
                this.RaisePropertyChanged("GCSMDisplay");
            }
        }

        /// <summary>
        /// Gets or sets the GCSVDisplay.
        /// </summary>
        public string GCSVDisplay
        {
            get
            {
                return gcsvDisplay;
            }
            set
            {
                gcsvDisplay = value;
                this.RaisePropertyChanged("GCSVDisplay");
            }
        }
        #endregion
    }
}
