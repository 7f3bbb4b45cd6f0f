/*
 * Holds the bindable state of the vitals view: the child view model being shown, the procedure
 * button text, focus flags for the basic-vitals and procedures sections, and visibility flags for
 * the keyboard, the remove-procedure control and the assessed user. Each property keeps its value
 * in a private field and raises a change notification under its own name in the setter. No setter
 * compares the old and new values, so every assignment notifies, even when the value is unchanged.
 */
namespace telviRo.Application.ViewModels
{
    #region using


    using telviRo.Application.Views.Interfaces;
    using telviRo.Domain;   
    #endregion

    /// <summary>
    /// Represents the Vitals View Model
    /// </summary>
    public class VitalsViewModel : BaseViewModel<IVitalsView>
    {
        #region "Private variables"

        /// <summary>
        /// Typed as object, so any view model instance can be assigned.
        /// </summary>
        private object currentViewModel;

        private bool isAssessedUserVisible;

        private bool isPrnegativeApplied;


        private string procedureButtonTitle;

        private bool isRemoveProcedureVisible;

        private bool isBasicVitalFocused;

        private bool isProceduresFocused;

        /// <summary>
        /// Starts as true, so the keyboard counts as visible until something sets it to false.
        /// </summary>
        private bool isKeyboardVisible = true;
        #endregion

        /// <summary>
        /// The view is passed to BaseViewModel, and no other setup happens here.
        /// </summary>
        public VitalsViewModel(IVitalsView view)
            : base(view)
        {
        }

        #region "Public variables"

        /// <summary>
        /// Gets or Sets IsPRNEGATIVEApplied
        /// </summary>
        public bool IsPRNEGATIVEApplied
        {
            get
            {
                return isPrnegativeApplied;
            }

            set
            {
                isPrnegativeApplied = value;
                // The name passed must match the property name exactly, including its upper-case
                // spelling, because bindings listen for that name.
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }
        /// <summary>
        /// Gets or sets CurrentViewModel
        /// </summary>
        public object CurrentViewModel
        {
            get { return currentViewModel; }
            set
            {
                currentViewModel = value;
                // The notification is raised even when the same instance is assigned again.
                RaisePropertyChanged("CurrentViewModel");
            }
        }


        /// <summary>
        /// Gets or sets ProcedureButtonTitle
        /// </summary>
        public string ProcedureButtonTitle
        {
            get
            {
                return procedureButtonTitle;
            }

            set
            {
                procedureButtonTitle = value;
                RaisePropertyChanged("ProcedureButtonTitle");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the keyboard is visible
        /// </summary>
        public bool IsKeyboardVisible
        {
            get
            {
                return isKeyboardVisible;
            }

            set
            {
                isKeyboardVisible = value;
                // The notification name must match the property name for a bound visibility to
                // update.
                RaisePropertyChanged("IsKeyboardVisible");
            }
        }




        /// <summary>
        /// Gets or sets isRemoveProcedureVisible value
        /// </summary>
        public bool IsRemoveProcedureVisible
        {
            get
            {
                return isRemoveProcedureVisible;
            }

            set
            {
                isRemoveProcedureVisible = value;
                // The notification is raised even when the value is unchanged.
                RaisePropertyChanged("IsRemoveProcedureVisible");
            }
        }

        /// <summary>
        /// Gets or sets IsAssessedUserVisible
        /// </summary>
        public bool IsAssessedUserVisible
        {
            get
            {
                return isAssessedUserVisible;
            }

            set
            {
                isAssessedUserVisible = value;
                RaisePropertyChanged("IsAssessedUserVisible");
            }
        }
        /// <summary>
        /// Gets or sets isBasicVitalFocused
        /// </summary>
        public bool IsBasicVitalFocused
        {
            get
            {
                return isBasicVitalFocused;
            }

            set
            {
                isBasicVitalFocused = value;
                // The two focus flags are independent fields, and setting one does not clear the
                // other.
                RaisePropertyChanged("IsBasicVitalFocused");
            }
        }
        /// <summary>
        /// Gets or sets isProceduresFocused
        /// </summary>
        public bool IsProceduresFocused
        {
            get
            {
                return isProceduresFocused;
            }

            set
            {
                isProceduresFocused = value;
                RaisePropertyChanged("IsProceduresFocused");
            }
        }
        #endregion
    }
}
