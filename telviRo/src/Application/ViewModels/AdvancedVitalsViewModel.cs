/*
 * Holds enable flags for four advanced vital inputs, CO, ETCO2, TEMP and APGAR, plus an
 * IsPRNEGATIVEApplied flag. Each setter stores the value and passes its own property name to
 * RaisePropertyChanged from BaseViewModel, with no check against the previous value.
 */
namespace telviRo.Application.ViewModels
{
    public class AdvancedVitalsViewModel:BaseViewModel
    {
        /// <summary>
        /// All four enable flags start true, so every input begins enabled until a setter clears
        /// it.
        /// </summary>
        bool isCOEnable = true;
        bool isETCO2Enable = true;
        bool isTEMPEnable = true;
        bool isAPGAREnable = true;
        /// <summary>
        /// Starts false, the bool default, unlike the enable flags above.
        /// </summary>
        private bool isPrnegativeApplied;


        public bool IsPRNEGATIVEApplied
        {
            get { return isPrnegativeApplied; }
            set
            {
                isPrnegativeApplied = value;
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }
        public bool IsCOEnable
        {
            get { return isCOEnable; }
            set
            {
                isCOEnable = value;
                RaisePropertyChanged("IsCOEnable");
            }
        }
        public bool IsETCO2Enable
        {
            get { return isETCO2Enable; }
            set
            {
                isETCO2Enable = value;
                RaisePropertyChanged("IsETCO2Enable");
            }
        }
        public bool IsTEMPEnable
        {
            get { return isTEMPEnable; }
            set
            {
                isTEMPEnable = value;
                RaisePropertyChanged("IsTEMPEnable");
            }
        }
        public bool IsAPGAREnable
        {
            get { return isAPGAREnable; }
            set
            {
                isAPGAREnable = value;
                RaisePropertyChanged("IsAPGAREnable");
            }
        }
    }
}
