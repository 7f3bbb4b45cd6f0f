/*
 * Holds the bindable state of a hospital search screen: the chosen state, county and hospital as
 * lookup values, the typed search text and a header for the result list, plus search, clear and
 * select-and-close commands. It has no logic of its own; each data setter stores the value and
 * raises a change notification named after the property, and the commands are assigned from
 * outside.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    public class HospitalSearchViewModel : BaseViewModel<IHospitalSearchView>
    {
        #region Private variables...

        private LookupValue selectedState;
        private LookupValue selectedCounty;
        /// <summary>
        /// Backs SelectedHospital despite its different name.
        /// </summary>
        private LookupValue selectHospital;
        private string hospitalSearchedText;
        private string listBoxHeader;
        
        #endregion

        #region Constructor...

        public HospitalSearchViewModel(IHospitalSearchView view)
            : base(view)
        {
        }

        #endregion

        #region Properties...

        public LookupValue SelectedState
        {
            get
            {
                return selectedState;
            }
            set
            {
                selectedState = value;
                // Raised on every assignment, even when the value is unchanged; setting the state
                // does not by itself reset SelectedCounty or SelectedHospital.
                RaisePropertyChanged("SelectedState");
            }
        }
        public LookupValue SelectedCounty
        {
            get
            {
                return selectedCounty;
            }
            set
            {
                selectedCounty = value;
                RaisePropertyChanged("SelectedCounty");
            }
        }
        public LookupValue SelectedHospital
        {
            get
            {
                return selectHospital;
            }
            set
            {
                selectHospital = value;
                RaisePropertyChanged("SelectedHospital");
            }
        }
        public string HospitalSearchedText
        {
            get
            {
                return hospitalSearchedText;
            }
            set
            {
                hospitalSearchedText = value;
                RaisePropertyChanged("HospitalSearchedText");
            }
        }
        public string ListBoxHeader
        {
            get
            {
                return listBoxHeader;
            }
            set
            {
                listBoxHeader = value;
                RaisePropertyChanged("ListBoxHeader");
            }
        }

        /// <summary>
        /// The commands raise no change notification, so they need to be set before a binding reads
        /// them for the view to pick them up.
        /// </summary>
        public ICommand SearchCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public ICommand SelectCloseCommand { get; set; }
        

        #endregion
    }
}
