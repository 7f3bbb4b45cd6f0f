/*
 * Holds one procedure record of an activity log event as a flat set of text and number properties
 * over private fields. Each setter writes its field and then calls RaisePropertyChanged from Model
 * with that property's own name. There is no equality check, so assigning an unchanged value still
 * raises it. Generic entries come as eight numbered value and label pairs plus attempt and success
 * pairs. The childbirth, immobilization, intubation, ventilator and wound care readings have value
 * properties only. Every reading is a string, so nothing here parses or validates it.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// The procedure of an activity log event, with the label and value of each field.
    /// </summary>
    public class Procedure : Model
    {
        #region Fields

        /// <summary>
        /// VitalsId is an int, while PRId, EventId and Seq are decimal. A new instance holds 0 in
        /// each, so an unset key cannot be told apart from a real 0.
        /// </summary>
        private int vitalsId;
        private decimal prId;
        private decimal eventId;
        private string name;
        /// <summary>
        /// Name and DispName are separate strings, and setting one does not fill the other. A
        /// record can carry a Name while DispName is still null.
        /// </summary>
        private string dispName;
        /// <summary>
        /// Seq is only stored. Nothing here orders procedures by it or keeps it unique.
        /// </summary>
        private decimal seq;
        /// <summary>
        /// Attempts is text rather than a number, so a value such as "2" is kept as a string. Any
        /// arithmetic on it needs parsing by the caller.
        /// </summary>
        private string attempts;
        /// <summary>
        /// AttemptsLabel is kept apart from Attempts and is never derived from it; each is set on
        /// its own.
        /// </summary>
        private string attemptsLabel;
        /// <summary>
        /// The eight numbered pairs are separate fields, not a collection. Adding a ninth pair
        /// needs a new field, a value property and a label property, each with its own name string.
        /// </summary>
        private string field1Value;
        private string field1Label;
        private string field2Value;
        private string field2Label;
        private string field3Value;
        private string field3Label;
        private string field4Value;
        private string field4Label;
        private string field5Value;
        private string field5Label;
        private string field6Value;
        private string field6Label;
        private string field7Value;
        private string field7Label;
        private string field8Value;
        /// <summary>
        /// No count or indexer covers the numbered slots. Reaching a field by its number needs a
        /// separate branch for each of 1 to 8.
        /// </summary>
        private string field8Label;
        /// <summary>
        /// Response, Successful and Crew are free text. Successful holds a string, not a bool, so
        /// "Yes" and "yes" stay different values.
        /// </summary>
        private string response;
        private string successful;
        /// <summary>
        /// SuccessfulLabel pairs with Successful in the same way as the numbered labels and is also
        /// set independently.
        /// </summary>
        private string successfulLabel;
        private string crew;
        /// <summary>
        /// Unlike the numbered slots, the childbirth, immobilization, intubation, ventilator and
        /// wound care readings have no label fields. Their display text is not held in this class.
        /// </summary>
        private string childBirthVariabilityValue;
        private string childBirthDTRValue;
        private string childBirthAccelerationValue;
        private string childBirthDecelerationValue;
        /// <summary>
        /// ChildBirthUCStrengthValue is kept as the given text, with no unit or scale stored
        /// alongside it.
        /// </summary>
        private string childBirthUCStrengthValue;
        private string immobilizationAssessmentValue;
        private string immobilizationSiteValue;
        /// <summary>
        /// The intubation values are strings too, so "5" and " 5" differ and no range is enforced.
        /// </summary>
        private string intubationCuffFillValue;
        private string intubationCuffQtyValue;
        private string intubationLaryngoscopicBladeValue;
        private string intubationLaryngoscopicGradeValue;
        private string intubationMallampatiValue;
        private string intubationSellickValue;
        private string intubationStyletUsedValue;
        /// <summary>
        /// Each ventilator value is its own string, and nothing here relates one to another.
        /// Setting VentilatorRateValue leaves VentilatorMVValue as it was.
        /// </summary>
        private string ventilatorFioValue;
        private string ventilatorMVValue;
        private string ventilatorPeepValue;
        private string ventilatorPipValue;
        private string ventilatorRateValue;
        private string ventilatorTvValue;
        /// <summary>
        /// This is the last field. Adding a reading means a new field plus a property whose setter
        /// passes its exact name.
        /// </summary>
        private string woundCareSiteValue;

        #endregion

        #region Properties

        public int VitalsId
        {
            get
            {
                return this.vitalsId;
            }
            set
            {
                this.vitalsId = value;
                // The literal equals the property name. A rename must change it too, since the
                // compiler does not check the string.
                this.RaisePropertyChanged("VitalsId");
            }
        }

        public decimal PRId
        {
            get
            {
                return this.prId;
            }
            set
            {
                this.prId = value;
                // PRId is decimal, so a key of 42 is held as 42m. Comparing it with the int
                // VitalsId widens the int to decimal implicitly.
                this.RaisePropertyChanged("PRId");
            }
        }

        public decimal EventId
        {
            get
            {
                return this.eventId;
            }
            set
            {
                this.eventId = value;
                this.RaisePropertyChanged("EventId");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Null is accepted here and still raises the change call, so Name can become null
                // again after being set.
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public string DispName
        {
            get
            {
                return this.dispName;
            }
            set
            {
                this.dispName = value;
                this.RaisePropertyChanged("DispName");
            }
        }

        public decimal Seq
        {
            get
            {
                return this.seq;
            }
            set
            {
                this.seq = value;
                // Setting Seq from 3m to 3m still calls RaisePropertyChanged once more.
                this.RaisePropertyChanged("Seq");
            }
        }

        public string Attempts
        {
            get
            {
                return this.attempts;
            }
            set
            {
                this.attempts = value;
                this.RaisePropertyChanged("Attempts");
            }
        }

        public string AttemptsLabel
        {
            get
            {
                return this.attemptsLabel;
            }
            set
            {
                this.attemptsLabel = value;
                this.RaisePropertyChanged("AttemptsLabel");
            }
        }

        public string Field1Value
        {
            get
            {
                return this.field1Value;
            }
            set
            {
                this.field1Value = value;
                // The value is stored before the call, so a getter used during
                // RaisePropertyChanged already returns the new text.
                this.RaisePropertyChanged("Field1Value");
            }
        }

        public string Field1Label
        {
            get
            {
                return this.field1Label;
            }
            set
            {
                this.field1Label = value;
                // A Field1Label change raises only its own name. Field1Value is not announced
                // again when its label changes.
                this.RaisePropertyChanged("Field1Label");
            }
        }

        public string Field2Value
        {
            get
            {
                return this.field2Value;
            }
            set
            {
                this.field2Value = value;
                this.RaisePropertyChanged("Field2Value");
            }
        }

        public string Field2Label
        {
            get
            {
                return this.field2Label;
            }
            set
            {
                this.field2Label = value;
                this.RaisePropertyChanged("Field2Label");
            }
        }

        public string Field3Value
        {
            get
            {
                return this.field3Value;
            }
            set
            {
                this.field3Value = value;
                this.RaisePropertyChanged("Field3Value");
            }
        }

        public string Field3Label
        {
            get
            {
                return this.field3Label;
            }
            set
            {
                this.field3Label = value;
                this.RaisePropertyChanged("Field3Label");
            }
        }

        public string Field4Value
        {
            get
            {
                return this.field4Value;
            }
            set
            {
                this.field4Value = value;
                this.RaisePropertyChanged("Field4Value");
            }
        }

        public string Field4Label
        {
            get
            {
                return this.field4Label;
            }
            set
            {
                this.field4Label = value;
                this.RaisePropertyChanged("Field4Label");
            }
        }

        public string Field5Value
        {
            get
            {
                return this.field5Value;
            }
            set
            {
                this.field5Value = value;
                this.RaisePropertyChanged("Field5Value");
            }
        }

        public string Field5Label
        {
            get
            {
                return this.field5Label;
            }
            set
            {
                this.field5Label = value;
                this.RaisePropertyChanged("Field5Label");
            }
        }

        public string Field6Value
        {
            get
            {
                return this.field6Value;
            }
            set
            {
                this.field6Value = value;
                this.RaisePropertyChanged("Field6Value");
            }
        }

        public string Field6Label
        {
            get
            {
                return this.field6Label;
            }
            set
            {
                this.field6Label = value;
                this.RaisePropertyChanged("Field6Label");
            }
        }

        public string Field7Value
        {
            get
            {
                return this.field7Value;
            }
            set
            {
                this.field7Value = value;
                this.RaisePropertyChanged("Field7Value");
            }
        }

        public string Field7Label
        {
            get
            {
                return this.field7Label;
            }
            set
            {
                this.field7Label = value;
                this.RaisePropertyChanged("Field7Label");
            }
        }

        public string Field8Value
        {
            get
            {
                return this.field8Value;
            }
            set
            {
                this.field8Value = value;
                // Nothing stops a record from filling slot 8 while slots 1 to 7 stay null, because
                // the slots are not filled in order.
                this.RaisePropertyChanged("Field8Value");
            }
        }

        public string Field8Label
        {
            get
            {
                return this.field8Label;
            }
            set
            {
                this.field8Label = value;
                this.RaisePropertyChanged("Field8Label");
            }
        }

        public string Response
        {
            get
            {
                return this.response;
            }
            set
            {
                this.response = value;
                this.RaisePropertyChanged("Response");
            }
        }

        public string Successful
        {
            get
            {
                return this.successful;
            }
            set
            {
                this.successful = value;
                // Successful accepts any string; no list of allowed answers is checked here.
                this.RaisePropertyChanged("Successful");
            }
        }

        public string SuccessfulLabel
        {
            get
            {
                return this.successfulLabel;
            }
            set
            {
                this.successfulLabel = value;
                this.RaisePropertyChanged("SuccessfulLabel");
            }
        }

        public string Crew
        {
            get
            {
                return this.crew;
            }
            set
            {
                this.crew = value;
                // Crew is a single string field, and this class holds no list of crew entries.
                this.RaisePropertyChanged("Crew");
            }
        }

        public string ChildBirthVariabilityValue
        {
            get
            {
                return this.childBirthVariabilityValue;
            }
            set
            {
                this.childBirthVariabilityValue = value;
                // Each childbirth value is raised under its own name. No single change call covers
                // the childbirth group.
                this.RaisePropertyChanged("ChildBirthVariabilityValue");
            }
        }

        public string ChildBirthDTRValue
        {
            get
            {
                return this.childBirthDTRValue;
            }
            set
            {
                this.childBirthDTRValue = value;
                this.RaisePropertyChanged("ChildBirthDTRValue");
            }
        }

        public string ChildBirthAccelerationValue
        {
            get
            {
                return this.childBirthAccelerationValue;
            }
            set
            {
                this.childBirthAccelerationValue = value;
                this.RaisePropertyChanged("ChildBirthAccelerationValue");
            }
        }

        public string ChildBirthDecelerationValue
        {
            get
            {
                return this.childBirthDecelerationValue;
            }
            set
            {
                this.childBirthDecelerationValue = value;
                this.RaisePropertyChanged("ChildBirthDecelerationValue");
            }
        }

        public string ChildBirthUCStrengthValue
        {
            get
            {
                return this.childBirthUCStrengthValue;
            }
            set
            {
                this.childBirthUCStrengthValue = value;
                this.RaisePropertyChanged("ChildBirthUCStrengthValue");
            }
        }

        public string ImmobilizationAssessmentValue
        {
            get
            {
                return this.immobilizationAssessmentValue;
            }
            set
            {
                this.immobilizationAssessmentValue = value;
                // The immobilization assessment and site are independent, so setting one neither
                // clears nor requires the other.
                this.RaisePropertyChanged("ImmobilizationAssessmentValue");
            }
        }

        public string ImmobilizationSiteValue
        {
            get
            {
                return this.immobilizationSiteValue;
            }
            set
            {
                this.immobilizationSiteValue = value;
                this.RaisePropertyChanged("ImmobilizationSiteValue");
            }
        }

        public string IntubationCuffFillValue
        {
            get
            {
                return this.intubationCuffFillValue;
            }
            set
            {
                this.intubationCuffFillValue = value;
                this.RaisePropertyChanged("IntubationCuffFillValue");
            }
        }

        public string IntubationCuffQtyValue
        {
            get
            {
                return this.intubationCuffQtyValue;
            }
            set
            {
                this.intubationCuffQtyValue = value;
                this.RaisePropertyChanged("IntubationCuffQtyValue");
            }
        }

        public string IntubationLaryngoscopicBladeValue
        {
            get
            {
                return this.intubationLaryngoscopicBladeValue;
            }
            set
            {
                this.intubationLaryngoscopicBladeValue = value;
                // Blade and grade are separate strings with no check between them, so either can
                // be set alone.
                this.RaisePropertyChanged("IntubationLaryngoscopicBladeValue");
            }
        }

        public string IntubationLaryngoscopicGradeValue
        {
            get
            {
                return this.intubationLaryngoscopicGradeValue;
            }
            set
            {
                this.intubationLaryngoscopicGradeValue = value;
                this.RaisePropertyChanged("IntubationLaryngoscopicGradeValue");
            }
        }

        public string IntubationMallampatiValue
        {
            get
            {
                return this.intubationMallampatiValue;
            }
            set
            {
                this.intubationMallampatiValue = value;
                this.RaisePropertyChanged("IntubationMallampatiValue");
            }
        }

        public string IntubationSellickValue
        {
            get
            {
                return this.intubationSellickValue;
            }
            set
            {
                this.intubationSellickValue = value;
                this.RaisePropertyChanged("IntubationSellickValue");
            }
        }

        public string IntubationStyletUsedValue
        {
            get
            {
                return this.intubationStyletUsedValue;
            }
            set
            {
                this.intubationStyletUsedValue = value;
                // IntubationStyletUsedValue is text, not a bool, so it holds whatever string the
                // caller assigns.
                this.RaisePropertyChanged("IntubationStyletUsedValue");
            }
        }

        public string VentilatorFioValue
        {
            get
            {
                return this.ventilatorFioValue;
            }
            set
            {
                this.ventilatorFioValue = value;
                // The string here matches the property name exactly. Changing the spelling on only
                // one side would make the two differ.
                this.RaisePropertyChanged("VentilatorFioValue");
            }
        }

        public string VentilatorMVValue
        {
            get
            {
                return this.ventilatorMVValue;
            }
            set
            {
                this.ventilatorMVValue = value;
                this.RaisePropertyChanged("VentilatorMVValue");
            }
        }

        public string VentilatorPeepValue
        {
            get
            {
                return this.ventilatorPeepValue;
            }
            set
            {
                this.ventilatorPeepValue = value;
                this.RaisePropertyChanged("VentilatorPeepValue");
            }
        }

        public string VentilatorPipValue
        {
            get
            {
                return this.ventilatorPipValue;
            }
            set
            {
                this.ventilatorPipValue = value;
                this.RaisePropertyChanged("VentilatorPipValue");
            }
        }

        public string VentilatorRateValue
        {
            get
            {
                return this.ventilatorRateValue;
            }
            set
            {
                this.ventilatorRateValue = value;
                this.RaisePropertyChanged("VentilatorRateValue");
            }
        }

        public string VentilatorTvValue
        {
            get
            {
                return this.ventilatorTvValue;
            }
            set
            {
                this.ventilatorTvValue = value;
                this.RaisePropertyChanged("VentilatorTvValue");
            }
        }

        public string WoundCareSiteValue
        {
            get
            {
                return this.woundCareSiteValue;
            }
            set
            {
                this.woundCareSiteValue = value;
                // This is the last property. Nothing in the class sums, groups or clears the
                // readings, so resetting a record means setting each property back one by one.
                this.RaisePropertyChanged("WoundCareSiteValue");
            }
        }

        #endregion
    }
}
