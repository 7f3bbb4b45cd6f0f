using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using telviRo.Framework;
using telviRo.Framework.Services;
using telviRo.Domain;
using System.Windows;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Model Class for InjuryAssessment
    /// </summary>
    public class InjuryAssessmentViewModel : ViewModel
    {
        /// <summary>
        /// Command to access default value for InjuryAssessment
        /// </summary>
        public ICommand SetDefaultsCommand { get; set; }
        /// <summary>
        /// Command to add new InjuryAssessment
        /// </summary>
        public ICommand NewAssessmentCommand { get; set; }
        /// <summary>
        /// Command to edit(change) InjuryAssessment
        /// </summary>
        public ICommand EditAssessmentCommand { get; set; }
        /// <summary>
        /// Command to delete exsisting InjuryAssessment
        /// </summary>
        public ICommand DeleteAssessmentCommand { get; set; }
        /// <summary>
        /// Command for Doubleclick
        /// </summary>
        public ICommand DoubleClickCommand { get; set; }
        /// <summary>
        /// Collection of InjuryAssessment to save in case
        /// </summary>
        private ObservableCollection<InjuryAssessment> injuryAssessments;

        /// <summary>
        /// Collection of InjuryAssessmentTypes
        /// </summary>
        private ObservableCollection<InjuryAssessment> injuryAssessmentDetails;

        /// <summary>
        /// Model Object for a InjuryAssessment
        /// </summary>
        private InjuryAssessment selectedInjuryAssessment;
        /// <summary>
        /// Declare and Set the value as selected 
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// Logic for PR NEGATIVE and NEGATIVE values
        /// </summary>
        private bool isPrnegativeApplied;
        /// <summary>
        /// Declare and Set the value as isAssessmentVisible
        /// </summary>
        private bool isAssessmentVisible;

        /// <summary>
        /// Gets or sets InjuryAssessments.
        /// </summary>
        public ObservableCollection<InjuryAssessment> InjuryAssessments
        {
            // The command properties above are plain auto-properties that raise no change
            // notification, so they must be assigned before the view binds to them or the bound
            // controls keep a null command.
            get
            {
                return injuryAssessments;
            }
            set
            {
                // Replacing the whole collection raises the change so bound lists rebind to the
                // new instance; adding or removing items relies on the collection's own
                // notifications.
                injuryAssessments = value;
                this.RaisePropertyChanged("InjuryAssessments");
            }
        }

        /// <summary>
        /// Gets or sets InjuryAssessmentDetails.
        /// </summary>
        public ObservableCollection<InjuryAssessment> InjuryAssessmentDetails
        {
            get
            {
                return injuryAssessmentDetails;
            }
            set
            {
                injuryAssessmentDetails = value;
                this.RaisePropertyChanged("InjuryAssessmentDetails");
            }
        }



        /// <summary>
        /// Gets or sets SelectedInjuryAssessment.
        /// </summary>
        public InjuryAssessment SelectedInjuryAssessment
        {
            get
            {
                return selectedInjuryAssessment;
            }
            set
            {
                // Each setter raises the change even when the same value is assigned again, so
                // bound controls refresh every time.
                selectedInjuryAssessment = value;
                this.RaisePropertyChanged("SelectedInjuryAssessment");
            }
        }

        /// <summary>
        /// Gets or sets IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The name is taken from a shared constant; it must equal the property name
                // "IsSelected" or bound controls will not refresh.
                isSelected = value;
                RaisePropertyChanged(StringDeclarations.IsSelected);
            }
        }

        /// <summary>
        /// Gets or sets isPRNEGATIVEApplied.
        /// </summary>
        public bool IsPRNEGATIVEApplied
        {
            get { return isPrnegativeApplied; }
            set
            {
                isPrnegativeApplied = value;
                // The raised name must match the property's exact casing, "IsPRNEGATIVEApplied",
                // for bindings to pick it up.
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }

        /// <summary>
        /// Gets or sets isAssessmentVisible.
        /// </summary>
        public bool IsAssessmentVisible
        {
            get { return isAssessmentVisible; }
            set
            {
                isAssessmentVisible = value;
                RaisePropertyChanged("IsAssessmentVisible");
            }
        }
    }
}
