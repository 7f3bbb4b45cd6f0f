/*
 * Holds the bindable state of the times view: for each milestone, a checked flag and a
 * background-colour flag, plus visibility flags for some milestones. It also keeps mileage values
 * with their own flags, four free-text custom times, and save, cancel and close commands. Each
 * instance property setter stores the value and raises a change under the property's exact name.
 * No property is derived from another, so keeping a milestone flag consistent with its colour flag
 * is left to the code that sets them. Three static values hold range and window settings shared by
 * all instances.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;


namespace telviRo.Application.ViewModels
{
    public class TimesViewModel : BaseViewModel<ITimesView>
    {
        private ICommand saveCommand;
        private ICommand cancelCommand;
        /// <summary>
        /// Visibility flags start false until a caller sets them.
        /// </summary>
        private bool isEnrouteVisible;
        /// <summary>
        /// IsEnroute, IsAtScene, IsDepartReferring and IsAtReceiving start true; every other
        /// milestone flag and background-colour flag starts false.
        /// </summary>
        private bool isEnroute = true;
        private bool isAtSceneVisible;
        private bool isAtScene = true;
        private bool isDepartReferring = true;
        private bool isAtReceivingVisible;
        private bool isInQuartersVisible;
        private bool isAtReceiving = true;
        private bool isLoadMiles;
        private bool isTotalMiles;
        /// <summary>
        /// Mileage values start at zero and are stored exactly as given, with no rounding, range
        /// check or link to IsLoadMiles and IsTotalMiles.
        /// </summary>
        private decimal loadMiles;
        private decimal totalMiles;
        /// <summary>
        /// Custom times are raw strings, null until set; nothing here parses or validates them.
        /// </summary>
        private string customTime1;
        private string customTime2;
        private string customTime3;
        private string customTime4;
        private bool isInjury;
        private bool isBackgroundColorInjury;
        private bool isBackgroundColorAtpt;
        private bool isBackgroundColorLvpt;
        private bool isBackgroundColorTxCare;
        private bool isBackgroundColorFresp;
        private bool isBackgroundColorInqtrs;
        private bool isTransScene;
        private bool isBackgroundColorTransScene;
        private bool isBackgroundColorEnroute;
        private bool isBackgroundColorAtScene;
        private bool isBackgroundColorDepartReferring;
        private bool isBackgroundColorAtReceiving;
        private bool isReceived;
        private bool isBackgroundColorReceived;
        private bool isStandBy;
        private bool isBackgroundColorStandBy;
        private bool isCancelled;
        private bool isBackgroundColorCancelled;
        private bool isNotified;
        private bool isBackgroundColorNotified;
        private bool isAcknowledged;
        private bool isAtLandingVisible;
        private bool isBackgroundColorAcknowledged;
        private bool isCallCompleted;
        private bool isBackgroundColorCallCompleted;
        private bool isCustomTime1;
        private bool isBackgroundColorCustomTime1;
        private bool isCustomTime2;
        private bool isBackgroundColorCustomTime2;
        private bool isCustomTime3;
        private bool isBackgroundColorCustomTime3;
        private bool isCustomTime4;
        private bool isBackgroundColorCustomTime4;
        private bool isAtPatient;
        private bool isWithoutPatient;
        private bool isTransferCare;
        private bool isFirstResponder;
        private bool isQuarters;
        /// <summary>
        /// Static, so one value is shared by every TimesViewModel instance; the decimals start at
        /// zero and the bool at false.
        /// </summary>
        private static decimal isRangePast;
        private static decimal isRangeFuture;
        private static bool isTimesWindowChecked;

        /// <summary>
        /// Only passes the view to the base constructor; all three commands stay null until
        /// assigned.
        /// </summary>
        public TimesViewModel(ITimesView timesView) 
            : base(timesView)
        {
            
        }


        /// <summary>
        /// SaveCommand and CancelCommand setters raise no change notification, unlike the flag
        /// properties, so a binding that has already read them does not see a later replacement.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return this.saveCommand; }
            set { this.saveCommand = value; }
        }

        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
            set { this.cancelCommand = value; }
        }

        public bool IsEnrouteVisible
        {
            get { return this.isEnrouteVisible; }
            set
            {
                this.isEnrouteVisible = value;
                RaisePropertyChanged("IsEnrouteVisible");
            }
        }

        /// <summary>
        /// CloseCommand is an auto-property and likewise raises no notification.
        /// </summary>
        public ICommand CloseCommand { get; set; }

        public bool IsAtSceneVisible
        {
            get { return this.isAtSceneVisible; }
            set
            {
                this.isAtSceneVisible = value;
                RaisePropertyChanged("IsAtSceneVisible");
            }
        }


        public bool IsAtReceivingVisible
        {
            get { return this.isAtReceivingVisible; }
            set
            {
                this.isAtReceivingVisible = value;
                RaisePropertyChanged("IsAtReceivingVisible");
            }
        }

        public bool IsInQuartersVisible
        {
            get { return this.isInQuartersVisible; }
            set
            {
                this.isInQuartersVisible = value;
                RaisePropertyChanged("IsInQuartersVisible");
            }
        }

        /// <summary>
        /// IsLoadMiles is separate from LoadMiles: setting the flag neither clears nor changes the
        /// mileage value, and setting the value leaves the flag alone.
        /// </summary>
        public bool IsLoadMiles
        {
            get { return this.isLoadMiles; }
            set
            {
                this.isLoadMiles = value;
                RaisePropertyChanged("IsLoadMiles");
            }
        }
        public bool IsInjury
        {
            get { return this.isInjury; }
            set
            {
                this.isInjury = value;
                RaisePropertyChanged("IsInjury");
            }
        }

        /// <summary>
        /// Each IsBackgroundColor flag is independent of its milestone flag. Setting IsInjury does
        /// not change IsBackgroundColorInjury, and each setter raises only its own name.
        /// </summary>
        public bool IsBackgroundColorInjury
        {
            get { return this.isBackgroundColorInjury; }
            set
            {
                this.isBackgroundColorInjury = value;
                RaisePropertyChanged("IsBackgroundColorInjury");
            }
        }

        /// <summary>
        /// The raised name matches the property's lower-case ending, not the field's
        /// IsBackgroundColorAtpt casing, so renaming the property needs this string changed too.
        /// </summary>
        public bool IsBackgroundColoratpt
        {
            get { return this.isBackgroundColorAtpt; }
            set
            {
                this.isBackgroundColorAtpt = value;
                RaisePropertyChanged("IsBackgroundColoratpt");
            }
        }

        /// <summary>
        /// Same pattern as IsBackgroundColoratpt: the notification string must stay identical to
        /// this property's mixed casing.
        /// </summary>
        public bool IsBackgroundColorlvpt
        {
            get { return this.isBackgroundColorLvpt; }
            set
            {
                this.isBackgroundColorLvpt = value;
                RaisePropertyChanged("IsBackgroundColorlvpt");
            }
        }

        /// <summary>
        /// The property name uses TXCare while its field uses TxCare; bindings and the raised name
        /// follow the property.
        /// </summary>
        public bool IsBackgroundColorTXCare
        {
            get { return this.isBackgroundColorTxCare; }
            set
            {
                this.isBackgroundColorTxCare = value;
                RaisePropertyChanged("IsBackgroundColorTXCare");
            }
        }

        /// <summary>
        /// The notification name keeps the lower-case ending of the property, not the field's
        /// casing.
        /// </summary>
        public bool IsBackgroundColorfresp
        {
            get { return this.isBackgroundColorFresp; }
            set
            {
                this.isBackgroundColorFresp = value;
                RaisePropertyChanged("IsBackgroundColorfresp");
            }
        }

        /// <summary>
        /// The notification name keeps the lower-case ending of the property, not the field's
        /// casing.
        /// </summary>
        public bool IsBackgroundColorinqtrs
        {
            get { return this.isBackgroundColorInqtrs; }
            set
            {
                this.isBackgroundColorInqtrs = value;
                RaisePropertyChanged("IsBackgroundColorinqtrs");
            }
        }

        /// <summary>
        /// IsTransScene has no visibility flag of its own; only the colour flag below pairs with
        /// it.
        /// </summary>
        public bool IsTransScene
        {
            get { return this.isTransScene; }
            set {
                this.isTransScene = value;
                RaisePropertyChanged("IsTransScene");
            }
        }

        public bool IsBackgroundColorTransScene
        {
            get
            {
                return this.isBackgroundColorTransScene;
            }
            set
            {
                this.isBackgroundColorTransScene = value;
                RaisePropertyChanged("IsBackgroundColorTransScene");
            }
        }

        /// <summary>
        /// Starts true from its field initialiser, so a new instance reports this milestone as set
        /// before any setter runs.
        /// </summary>
        public bool IsEnroute
        {
            get { return this.isEnroute; }
            set
            {
                this.isEnroute = value;
                RaisePropertyChanged("IsEnroute");
            }
        }

        public bool IsBackgroundColorEnroute
        {
            get { return this.isBackgroundColorEnroute; }
            set
            {
                this.isBackgroundColorEnroute = value;
                RaisePropertyChanged("IsBackgroundColorEnroute");
            }
        }

        /// <summary>
        /// Also starts true from its field initialiser.
        /// </summary>
        public bool IsAtScene
        {
            get { return this.isAtScene; }
            set
            {
                this.isAtScene = value;
                RaisePropertyChanged("IsAtScene");
            }
        }

        public bool IsBackgroundColorAtScene
        {
            get { return this.isBackgroundColorAtScene; }
            set
            {
                this.isBackgroundColorAtScene = value;
                RaisePropertyChanged("IsBackgroundColorAtScene");
            }
        }

        /// <summary>
        /// Also starts true from its field initialiser; unlike the other three milestones that
        /// start true, it has no visibility flag.
        /// </summary>
        public bool IsDepartReferring
        {
            get { return this.isDepartReferring; }
            set
            {
                this.isDepartReferring = value;
                RaisePropertyChanged("IsDepartReferring");
            }
        }

        public bool IsBackgroundColorDepartReferring
        {
            get { return this.isBackgroundColorDepartReferring; }
            set
            {
                this.isBackgroundColorDepartReferring = value;
                RaisePropertyChanged("IsBackgroundColorDepartReferring");
            }
        }

        /// <summary>
        /// Starts true; IsAtReceivingVisible is a separate flag that starts false.
        /// </summary>
        public bool IsAtReceiving
        {
            get { return this.isAtReceiving; }
            set
            {
                this.isAtReceiving = value;
                RaisePropertyChanged("IsAtReceiving");
            }
        }

        public bool IsBackgroundColorAtReceiving
        {
            get { return this.isBackgroundColorAtReceiving; }
            set
            {
                this.isBackgroundColorAtReceiving = value;
                RaisePropertyChanged("IsBackgroundColorAtReceiving");
            }
        }

        public bool IsReceived
        {
            get
            {
                return this.isReceived;
            }
            set
            {
                this.isReceived = value;
                RaisePropertyChanged("IsReceived");
            }
        }

        public bool IsBackgroundColorReceived
        {
            get { return this.isBackgroundColorReceived; }
            set
            {
                this.isBackgroundColorReceived = value;
                RaisePropertyChanged("IsBackgroundColorReceived");
            }
        }

        public bool IsStandBy
        {
            get
            {
                return this.isStandBy;
            }
            set
            {
                this.isStandBy = value;
                RaisePropertyChanged("IsStandBy");
            }
        }

        public bool IsBackgroundColorStandBy
        {
            get { return this.isBackgroundColorStandBy; }
            set
            {
                this.isBackgroundColorStandBy = value;
                RaisePropertyChanged("IsBackgroundColorStandBy");
            }
        }

        public bool IsCancelled
        {
            get { return this.isCancelled; }
            set
            {
                this.isCancelled = value;
                RaisePropertyChanged("IsCancelled");
            }
        }

        public bool IsBackgroundColorCancelled
        {
            get { return this.isBackgroundColorCancelled; }
            set
            {
                this.isBackgroundColorCancelled = value;
                RaisePropertyChanged("IsBackgroundColorCancelled");
            }
        }

        public bool IsNotified
        {
            get { return this.isNotified; }
            set
            {
                this.isNotified = value;
                RaisePropertyChanged("IsNotified");
            }
        }

        public bool IsBackgroundColorNotified
        {
            get { return this.isBackgroundColorNotified; }
            set
            {
                this.isBackgroundColorNotified = value;
                RaisePropertyChanged("IsBackgroundColorNotified");
            }
        }

        public bool IsAcknowledged
        {
            get { return this.isAcknowledged; }
            set
            {
                this.isAcknowledged = value;
                RaisePropertyChanged("IsAcknowledged");
            }
        }

        /// <summary>
        /// Starts false like the other visibility flags, and no other property in this class reads
        /// it.
        /// </summary>
        public bool IsAtLandingVisible
        {
            get { return this.isAtLandingVisible; }
            set
            {
                this.isAtLandingVisible = value;
                RaisePropertyChanged("IsAtLandingVisible");
            }
        }

        public bool IsBackgroundColorAcknowledged
        {
            get { return this.isBackgroundColorAcknowledged; }
            set
            {
                this.isBackgroundColorAcknowledged = value;
                RaisePropertyChanged("IsBackgroundColorAcknowledged");
            }
        }

        public bool IsCallCompleted
        {
            get
            {
                return this.isCallCompleted;
            }
            set
            {
                this.isCallCompleted = value;
                RaisePropertyChanged("IsCallCompleted");
            }
        }

        public bool IsBackgroundColorCallCompleted
        {
            get
            {
                return this.isBackgroundColorCallCompleted;
            }
            set
            {
                this.isBackgroundColorCallCompleted = value;
                RaisePropertyChanged("IsBackgroundColorCallCompleted");
            }
        }

        /// <summary>
        /// Each IsCustomTime flag is separate from its CustomTime text, so a flag can be true while
        /// the matching string is still null.
        /// </summary>
        public bool IsCustomTime1
        {
            get { return this.isCustomTime1; }
            set
            {
                this.isCustomTime1 = value;
                RaisePropertyChanged("IsCustomTime1");
            }
        }

        public bool IsBackgroundColorCustomTime1
        {
            get { return this.isBackgroundColorCustomTime1; }
            set
            {
                this.isBackgroundColorCustomTime1 = value;
                RaisePropertyChanged("IsBackgroundColorCustomTime1");
            }
        }

        public bool IsCustomTime2
        {
            get { return this.isCustomTime2; }
            set
            {
                this.isCustomTime2 = value;
                RaisePropertyChanged("IsCustomTime2");
            }
        }

        public bool IsBackgroundColorCustomTime2
        {
            get { return this.isBackgroundColorCustomTime2; }
            set
            {
                this.isBackgroundColorCustomTime2 = value;
                RaisePropertyChanged("IsBackgroundColorCustomTime2");
            }
        }

        public bool IsCustomTime3
        {
            get { return this.isCustomTime3; }
            set
            {
                this.isCustomTime3 = value;
                RaisePropertyChanged("IsCustomTime3");
            }
        }

        public bool IsBackgroundColorCustomTime3
        {
            get { return this.isBackgroundColorCustomTime3; }
            set
            {
                this.isBackgroundColorCustomTime3 = value;
                RaisePropertyChanged("IsBackgroundColorCustomTime3");
            }
        }

        public bool IsCustomTime4
        {
            get { return this.isCustomTime4; }
            set
            {
                this.isCustomTime4 = value;
                RaisePropertyChanged("IsCustomTime4");
            }
        }

        public bool IsBackgroundColorCustomTime4
        {
            get { return this.isBackgroundColorCustomTime4; }
            set
            {
                this.isBackgroundColorCustomTime4 = value;
                RaisePropertyChanged("IsBackgroundColorCustomTime4");
            }
        }

        public bool IsAtPatient
        {
            get { return this.isAtPatient; }
            set
            {
                this.isAtPatient = value;
                RaisePropertyChanged("IsAtPatient");
            }
        }

        public bool IsWithoutPatient
        {
            get
            {
                return this.isWithoutPatient;
            }
            set
            {
                this.isWithoutPatient = value;
                RaisePropertyChanged("IsWithoutPatient");
            }
        }

        public bool IsTransferCare
        {
            get
            {
                return this.isTransferCare;
            }
            set
            {
                this.isTransferCare = value;
                RaisePropertyChanged("IsTransferCare");
            }
        }

        public bool IsFirstResponder
        {
            get
            {
                return this.isFirstResponder;
            }
            set
            {
                this.isFirstResponder = value;
                RaisePropertyChanged("IsFirstResponder");
            }
        }

        public bool IsQuarters
        {
            get
            {
                return this.isQuarters;
            }
            set
            {
                this.isQuarters = value;
                RaisePropertyChanged("IsQuarters");
            }
        }

        public bool IsTotalMiles
        {
            get { return this.isTotalMiles; }
            set
            {
                this.isTotalMiles = value;
                RaisePropertyChanged("IsTotalMiles");
            }
        }

        /// <summary>
        /// Accepts any decimal, including negatives; the setter raises a change on every assignment
        /// with no equality check here.
        /// </summary>
        public decimal LoadMiles
        {
            get { return this.loadMiles; }
            set
            {
                this.loadMiles = value;
                RaisePropertyChanged("LoadMiles");
            }
        }

        /// <summary>
        /// Also unvalidated: nothing here compares TotalMiles with LoadMiles, so TotalMiles can be
        /// smaller.
        /// </summary>
        public decimal TotalMiles
        {
            get { return this.totalMiles; }
            set
            {
                this.totalMiles = value;
                RaisePropertyChanged("TotalMiles");
            }
        }

        /// <summary>
        /// Any string, including empty or null, is stored and announced as is.
        /// </summary>
        public string CustomTime1
        {
            get
            {
                return this.customTime1;
            }
            set
            {
                this.customTime1 = value;
                RaisePropertyChanged("CustomTime1");
            }
        }

        public string CustomTime2
        {
            get { return this.customTime2; }
            set
            {
                this.customTime2 = value;
                RaisePropertyChanged("CustomTime2");
            }
        }

        public string CustomTime3
        {
            get { return this.customTime3; }
            set
            {
                this.customTime3 = value;
                RaisePropertyChanged("CustomTime3");
            }
        }

        public string CustomTime4
        {
            get { return this.customTime4; }
            set
            {
                this.customTime4 = value;
                RaisePropertyChanged("CustomTime4");
            }
        }

        /// <summary>
        /// Static and without notification: a value set anywhere is seen through every instance,
        /// and bindings are not told when it changes.
        /// </summary>
        public static decimal IsRangePast
        {
            get { return isRangePast; }
            set { isRangePast = value; }
        }

        /// <summary>
        /// Shares the same static storage rules as IsRangePast; it defaults to zero until set.
        /// </summary>
        public static decimal IsRangeFuture
        {
            get { return isRangeFuture; }
            set { isRangeFuture = value; }
        }

        /// <summary>
        /// A static bool, false until set, shared by all instances and raising no change.
        /// </summary>
        public static bool IsTimesWindowChecked
        {
            get { return isTimesWindowChecked; }
            set { isTimesWindowChecked = value; }
        }

    }
}
