namespace telviRo.Domain
{
    using Framework;

    /// <summary>
    /// Defines the <see cref="PainQuality" />.
    /// </summary>
    public class PainQuality : Model
    {
        #region Fields

        /// <summary>
        /// Defines the onset.
        /// </summary>
        private string onset;

        /// <summary>
        /// Defines the onset2.
        /// </summary>
        private string onset2;

        /// <summary>
        /// Defines the one.
        /// </summary>
        private string one;

        /// <summary>
        /// Defines the two.
        /// </summary>
        private string two;

        /// <summary>
        /// Defines the three.
        /// </summary>
        private string three;

        /// <summary>
        /// Defines the comments.
        /// </summary>
        private string comments;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PainQuality"/> class.
        /// </summary>
        public PainQuality()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Onset.
        /// </summary>
        public string Onset
        {
            // The setters raise a notification on every assignment, with no check for an unchanged
            // value.
            get { return this.onset; }
            set
            {
                this.onset = value;
                this.RaisePropertyChanged("Onset");
            }
        }

        /// <summary>
        /// Gets or sets the Onset2.
        /// </summary>
        public string Onset2
        {
            get { return this.onset2; }
            set
            {
                this.onset2 = value;
                this.RaisePropertyChanged("Onset2");
            }
        }


        /// <summary>
        /// Gets or sets the One.
        /// </summary>
        public string One
        {
            get { return this.one; }
            set
            {
                this.one = value;
                this.RaisePropertyChanged("One");
            }
        }


        /// <summary>
        /// Gets or sets the Two.
        /// </summary>
        public string Two
        {
            get { return this.two; }
            set
            {
                this.two = value;
                this.RaisePropertyChanged("Two");
            }
        }


        /// <summary>
        /// Gets or sets the Three.
        /// </summary>
        public string Three
        {
            get { return this.three; }
            set
            {
                this.three = value;
                this.RaisePropertyChanged("Three");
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

        #endregion
    }
}
