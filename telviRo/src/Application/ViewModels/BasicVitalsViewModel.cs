/*
 * Holds the state of a basic vitals entry form. It has fourteen enable flags, one per input such
 * as BPS, HR, SAO2, the GCS parts and RTS. It also holds MAP text, a three-state room-air flag and
 * an IsPRNEGATIVEApplied flag. Each setter stores the value and passes its own property name to
 * RaisePropertyChanged from BaseViewModel, without comparing to the previous value. No setter
 * changes any other property, so the flags do not affect one another.
 */
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class BasicVitalsViewModel : BaseViewModel
    {
        /// <summary>
        /// Every enable flag starts true, so all fourteen inputs begin enabled until a setter turns
        /// one off.
        /// </summary>
        bool isCardiacRhythmEnable = true;
        bool isRegularityEnable = true;
        bool isBPSEnable = true;
        bool isBPDEnable = true;
        bool isHREnable = true;
        bool isRESPEnable = true;
        bool isGLUEnable = true;
        bool isSAO2Enable = true;
        bool isGCSEEnable = true;
        bool isGCSVEnable = true;
        bool isGCSMEnable = true;
        bool isTOTGCSEnable = true;
        bool isPAINEnable = true;
        bool isRTSENABLE = true;

        /// <summary>
        /// Held as text, and nothing in this class parses or computes it, so the value is whatever
        /// a caller assigns.
        /// </summary>
        string map;
        /// <summary>
        /// Nullable, so it has three states: null by default, then true or false once set.
        /// </summary>
        private bool? isRoomAirAdded;
        /// <summary>
        /// Starts false, the bool default, unlike the enable flags.
        /// </summary>
        private bool isPrnegativeApplied;

        /// <summary>
        /// Raises even when set to null, and again when the same value is assigned twice.
        /// </summary>
        public bool? IsRoomAirAdded
        {
            get { return isRoomAirAdded; }
            set
            {
                isRoomAirAdded = value;
                RaisePropertyChanged("IsRoomAirAdded");
            }
        }

        public bool IsPRNEGATIVEApplied
        {
            get { return isPrnegativeApplied; }
            set
            {
                isPrnegativeApplied = value;
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }
        
        /// <summary>
        /// Stored as given, including null or empty strings.
        /// </summary>
        public string MAP
        {
            get { return map; }
            set
            {
                map = value;
                RaisePropertyChanged("MAP");
            }
        }


        public bool IsCardiacRhythmEnable
        {
            get { return isCardiacRhythmEnable; }
            set
            {
                isCardiacRhythmEnable = value;
                RaisePropertyChanged("IsCardiacRhythmEnable");
            }
        }
        public bool IsRegularityEnable
        {
            get { return isRegularityEnable; }
            set
            {
                isRegularityEnable = value;
                RaisePropertyChanged("IsRegularityEnable");
            }
        }
        public bool IsBPSEnable
        {
            get { return isBPSEnable; }
            set
            {
                isBPSEnable = value;
                RaisePropertyChanged("IsBPSEnable");
            }
        }
        public bool IsBPDEnable
        {
            get { return isBPDEnable; }
            set
            {
                isBPDEnable = value;
                RaisePropertyChanged("IsBPDEnable");
            }
        }
        public bool IsHREnable
        {
            get { return isHREnable; }
            set
            {
                isHREnable = value;
                RaisePropertyChanged("IsHREnable");
            }
        }
        public bool IsRESPEnable
        {
            get { return isRESPEnable; }
            set
            {
                isRESPEnable = value;
                RaisePropertyChanged("IsRESPEnable");
            }
        }
        public bool IsGLUEnable
        {
            get { return isGLUEnable; }
            set
            {
                isGLUEnable = value;
                RaisePropertyChanged("IsGLUEnable");
            }
        }
        public bool IsSAO2Enable
        {
            get { return isSAO2Enable; }
            set
            {
                isSAO2Enable = value;
                RaisePropertyChanged("IsSAO2Enable");
            }
        }
        /// <summary>
        /// GCSE, GCSV and GCSM each have their own flag, separate from IsTOTGCSEnable, so disabling
        /// the parts leaves the total enabled.
        /// </summary>
        public bool IsGCSEEnable
        {
            get { return isGCSEEnable; }
            set
            {
                isGCSEEnable = value;
                RaisePropertyChanged("IsGCSEEnable");
            }
        }
        public bool IsPAINEnable
        {
            get { return isPAINEnable; }
            set
            {
                isPAINEnable = value;
                RaisePropertyChanged("IsPAINEnable");
            }
        }
        public bool IsGCSVEnable
        {
            get { return isGCSVEnable; }
            set
            {
                isGCSVEnable = value;
                RaisePropertyChanged("IsGCSVEnable");
            }
        }
        public bool IsGCSMEnable
        {
            get { return isGCSMEnable; }
            set
            {
                isGCSMEnable = value;
                RaisePropertyChanged("IsGCSMEnable");
            }
        }
        public bool IsTOTGCSEnable
        {
            get { return isTOTGCSEnable; }
            set
            {
                isTOTGCSEnable = value;
                RaisePropertyChanged("IsTOTGCSEnable");
            }
        }
        /// <summary>
        /// The raised name is the literal "IsRTSENABLE", matching this property's all-caps
        /// spelling, so a binding has to use that exact spelling.
        /// </summary>
        public bool IsRTSENABLE
        {
            get { return isRTSENABLE; }
            set
            {
                isRTSENABLE = value;
                RaisePropertyChanged("IsRTSENABLE");
            }
        }
    }
}
