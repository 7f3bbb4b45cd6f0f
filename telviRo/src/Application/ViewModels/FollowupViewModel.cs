namespace telviRo.Application.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using telviRo.Domain;

    /// <summary>
    /// The follow up view model class
    /// </summary>
    public class FollowupViewModel : BaseViewModel
    {
        #region Instance Variables
        ObservableCollection<FollowupCommentData> collectionCommentData;
        ObservableCollection<ExternalReportData> collectionExternalReportData;
        ICommand newExtRptCommand;
        ICommand newCmtCommand;
        ICommand openExtRptCommand;
        ICommand mouseDoubleClickCommand;
        ICommand mouseDoubleClickCmtCommand;
        ExternalReportData selectedExternalReportData;
        FollowupCommentData selectedCommentData;
        FollowupCommentData selectedFollowupCommentData;
        ICommand deleteExtRptCommand;
        ICommand deleteCommentCommand;
        ICommand openCommentCommand;
        IEnumerable<object> selectedExternalReportEnumerable;
        IEnumerable<object> selectedCommentEnumerable;
        ICommand searchCauseOfInjury;
        ICommand searchEDProcedure;
        ICommand searchHospProcedure;
        ICommand searchDiagnosis;
        ObservableCollection<PMHX> searchCauseofInjuryDetails;
        ObservableCollection<PMHX> searchCauseofInjuryCodesDetails;
        ObservableCollection<PMHX> causeofInjuryDetails;
        string causeOfInjuryText;
        string primaryDignosisText;
        string secondaryDignosisText;
        bool isRetiredInfoVisible;
        string prid;
        string patientName;
        string dispatchId;
        string dispatchIdLabel;
        string localId;
        string localIdLabel;
        string injuryCause;
        bool isICDVisible;
        bool isPrimaryInjuryVisible;
        bool isPrimaryDignosisVisible;
        bool isDignosisVisible;
        string vehicalMakeText;
        string vehicalModelText;
        ICommand searchPrimaryDignosis;
        ICommand searchCommandMake;
        ICommand searchCommandModel;
        ObservableCollection<PMHX> dignosisSearchDetails;
        ObservableCollection<PMHX> primaryDignosis;
        ObservableCollection<PMHX> secondaryDignosis;
        ObservableCollection<PMHX> allDignosis;
        bool isControlEnable;
        bool isTraigeVisble;
        bool isTraumaCodeVisible;
        bool isILResVisible;
        bool isMortalityNumberEnable;
        ObservableCollection<PMHX> searchHospitalProcedureDetails;
        ObservableCollection<PMHX> hospitalProcedureDetails;
        string hospitalProcedureText;
        ObservableCollection<PMHX> searchEDProcedureDetails;
        ObservableCollection<PMHX> eDProcedureDetails;
        string eDProcedureText;
        ObservableCollection<PMHX> diagnosisDetails;
        ObservableCollection<PMHX> searchDiagnosisCodesDetails;
        string diagnosisText;
        #endregion

        /// <summary>
        /// Gets or sets the search command
        /// </summary>
        public ICommand SearchPrimaryDignosis
        {
            // Commands here raise no change notice, so each must be assigned before the view
            // binds.
            get { return searchPrimaryDignosis; }
            set { this.searchPrimaryDignosis = value; }
        }

        /// <summary>
        /// Gets or sets the search command make
        /// </summary>
        public ICommand SearchCommandMake
        {
            get { return searchCommandMake; }
            set { this.searchCommandMake = value; }
        }

        /// <summary>
        /// Gets or sets the search command model
        /// </summary>
        public ICommand SearchCommandModel
        {
            get { return searchCommandModel; }
            set { this.searchCommandModel = value; }
        }

        /// <summary>
        /// Gets or sets the search Primary dignosis
        /// </summary>
        public string PrimaryDignosisText
        {
            get { return primaryDignosisText; }
            set { this.primaryDignosisText = value; this.RaisePropertyChanged("PrimaryDignosisText"); }
        }

        /// <summary>
        /// Gets or sets the IsRetiredInfoVisible
        /// </summary>
        public bool IsRetiredInfoVisible
        {
            get { return isRetiredInfoVisible; }
            set { this.isRetiredInfoVisible = value; this.RaisePropertyChanged("IsRetiredInfoVisible"); }
        }

        /// <summary>
        /// Gets or sets the SecondaryDignosisText
        /// </summary>
        public string SecondaryDignosisText
        {
            get { return secondaryDignosisText; }
            set { this.secondaryDignosisText = value; this.RaisePropertyChanged("SecondaryDignosisText"); }
        }

        /// <summary>
        /// Gets or sets the ISICD
        /// </summary>
        public bool ISICDVisible
        {
            get { return isICDVisible; }
            // The notified name "ISICDVisible" must match the property name exactly, or bindings
            // will not refresh.
            set { this.isICDVisible = value; this.RaisePropertyChanged("ISICDVisible"); }
        }

        /// <summary>
        /// Gets or sets the PrimaryInjuryVisible
        /// </summary>
        public bool ISPrimaryInjuryVisible
        {
            get { return isPrimaryInjuryVisible; }
            // The name raised here keeps the upper-case "IS" prefix of the property.
            set { this.isPrimaryInjuryVisible = value; this.RaisePropertyChanged("ISPrimaryInjuryVisible"); }
        }

        /// <summary>
        /// Gets or sets the VehicalModelText value
        /// </summary>
        /// <returns>VehicalModelText value</returns>
        public string VehicalModelText
        {
            get { return vehicalModelText; }
            set { this.vehicalModelText = value; this.RaisePropertyChanged("VehicalModelText"); }
        }

        /// <summary>
        /// Gets or sets the VehicalMake
        /// </summary>
        public string VehicalMakeText
        {
            get { return vehicalMakeText; }
            set { this.vehicalMakeText = value; this.RaisePropertyChanged("VehicalMakeText"); }
        }

        /// <summary>
        /// Gets or sets the prid
        /// </summary>
        public string PRID
        {
            get { return prid; }
            set { this.prid = value; this.RaisePropertyChanged("PRID"); }
        }

        /// <summary>
        /// Gets or sets the patientName
        /// </summary>
        public string PatientName
        {
            get { return patientName; }
            set { this.patientName = value; this.RaisePropertyChanged("PatientName"); }
        }

        /// <summary>
        /// Gets or sets the dispatchId
        /// </summary>
        public string DispatchID
        {
            get { return dispatchId; }
            set { this.dispatchId = value; this.RaisePropertyChanged("DispatchID"); }
        }

        /// <summary>
        /// Gets or sets the dispatchIdLabel
        /// </summary>
        public string DispatchIDLabel
        {
            get { return dispatchIdLabel; }
            set { this.dispatchIdLabel = value; this.RaisePropertyChanged("DispatchIDLabel"); }
        }

        /// <summary>
        /// Gets or sets the LocalID
        /// </summary>
        public string LocalID
        {
            get { return localId; }
            set { this.localId = value; this.RaisePropertyChanged("LocalID"); }
        }

        /// <summary>
        /// Gets or sets the LocalIdLabel
        /// </summary>
        public string LocalIDLabel
        {
            get { return localIdLabel; }
            set { this.localIdLabel = value; this.RaisePropertyChanged("LocalIDLabel"); }
        }

        /// <summary>
        /// Gets or sets the NewCmtCommand
        /// </summary>
        public ICommand NewCmtCommand
        {
            get { return newCmtCommand; }
            set { this.newCmtCommand = value; }
        }

        /// <summary>
        /// Gets or sets the MouseDoubleClickCmtCommand
        /// </summary>
        public ICommand MouseDoubleClickCmtCommand
        {
            get { return mouseDoubleClickCmtCommand; }
            set { this.mouseDoubleClickCmtCommand = value; }
        }

        /// <summary>
        /// Gets or sets the DeleteCommentCommand
        /// </summary>
        public ICommand DeleteCommentCommand
        {
            get { return deleteCommentCommand; }
            set { this.deleteCommentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the OpenCommentCommand
        /// </summary>
        public ICommand OpenCommentCommand
        {
            get { return openCommentCommand; }
            set { this.openCommentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the NewExtRptCommand
        /// </summary>
        public ICommand NewExtRptCommand
        {
            get { return newExtRptCommand; }
            set { this.newExtRptCommand = value; }
        }

        /// <summary>
        /// Gets or sets the OpenExtRptCommand
        /// </summary>
        public ICommand OpenExtRptCommand
        {
            get { return openExtRptCommand; }
            set { this.openExtRptCommand = value; }
        }

        /// <summary>
        /// Gets or sets the MouseDoubleClickCommand
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get { return mouseDoubleClickCommand; }
            set { this.mouseDoubleClickCommand = value; }
        }

        /// <summary>
        /// Gets or sets the DeleteExtRptCommand
        /// </summary>
        public ICommand DeleteExtRptCommand
        {
            get { return deleteExtRptCommand; }
            set { this.deleteExtRptCommand = value; }
        }

        /// <summary>
        /// Gets or sets the SelectedExternalReportData
        /// </summary>
        public ExternalReportData SelectedExternalReportData
        {
            get { return selectedExternalReportData; }
            set { this.selectedExternalReportData = value; this.RaisePropertyChanged("SelectedExternalReportData"); }
        }

        /// <summary>
        /// Gets or sets the SelectedCommentData
        /// </summary>
        public FollowupCommentData SelectedCommentData
        {
            // SelectedCommentData and SelectedFollowupCommentData are separate fields; setting one
            // does not change the other.
            get { return selectedCommentData; }
            set { this.selectedCommentData = value; this.RaisePropertyChanged("SelectedCommentData"); }
        }

        /// <summary>
        /// Gets or sets the SelectedFollowupCommentData
        /// </summary>
        public FollowupCommentData SelectedFollowupCommentData
        {
            get { return selectedFollowupCommentData; }
            set { this.selectedFollowupCommentData = value; this.RaisePropertyChanged("SelectedFollowupCommentData"); }
        }

        /// <summary>
        /// Gets or sets the SelectedExternalReportEnumerable
        /// </summary>
        public IEnumerable<object> SelectedExternalReportEnumerable
        {
            // Holds the multi-selection, apart from the single SelectedExternalReportData.
            get { return selectedExternalReportEnumerable; }
            set { this.selectedExternalReportEnumerable = value; this.RaisePropertyChanged("SelectedExternalReportEnumerable"); }
        }

        /// <summary>
        /// Gets or sets the SelectedCommentEnumerable
        /// </summary>
        public IEnumerable<object> SelectedCommentEnumerable
        {
            // Holds the multi-selection, apart from the single selected comment.
            get { return selectedCommentEnumerable; }
            set { this.selectedCommentEnumerable = value; this.RaisePropertyChanged("SelectedCommentEnumerable"); }
        }

        /// <summary>
        /// Gets or sets the CollectionExternalReportData
        /// </summary>
        public ObservableCollection<ExternalReportData> CollectionExternalReportData
        {
            get { return collectionExternalReportData; }
            set
            {
                // Replacing the collection raises a notice; changes to items inside it are
                // reported by the ObservableCollection itself.
                this.collectionExternalReportData = value;
                this.RaisePropertyChanged("CollectionExternalReportData");
            }
        }

        /// <summary>
        /// Gets or sets the CollectionCommentData
        /// </summary>
        public ObservableCollection<FollowupCommentData> CollectionCommentData
        {
            get { return collectionCommentData; }
            set
            {
                this.collectionCommentData = value;
                this.RaisePropertyChanged("CollectionCommentData");
            }
        }

        /// <summary>
        /// Gets or sets the InjuryCause
        /// </summary>
        public string InjuryCause
        {
            get { return injuryCause; }
            // Separate from CauseOfInjuryText; the two hold different values.
            set { injuryCause = value; RaisePropertyChanged("InjuryCause"); }
        }

        /// <summary>
        /// Gets or sets the search Dignosis
        /// </summary>
        public ObservableCollection<PMHX> DignosisSearchDetails
        {
            get { return dignosisSearchDetails; }
            set { this.dignosisSearchDetails = value; this.RaisePropertyChanged("DignosisSearchDetails"); }
        }

        /// <summary>
        /// Gets or sets the Dignosis
        /// </summary>
        public ObservableCollection<PMHX> PrimaryDignosis
        {
            get { return primaryDignosis; }
            set
            {
                primaryDignosis = value;
                RaisePropertyChanged("PrimaryDignosis");
            }
        }

        /// <summary>
        /// Kept apart from PrimaryDignosis and SecondaryDignosis; setting one does not update the
        /// others.
        /// </summary>
        public ObservableCollection<PMHX> AllDignosis
        {
            get { return allDignosis; }
            set
            {
                allDignosis = value;
                RaisePropertyChanged("AllDignosis");
            }
        }

        /// <summary>
        /// Gets or sets the Dignosis
        /// </summary>
        public ObservableCollection<PMHX> SecondaryDignosis
        {
            get { return secondaryDignosis; }
            set
            {
                secondaryDignosis = value;
                RaisePropertyChanged("SecondaryDignosis");
            }
        }

        /// <summary>
        /// Gets or sets the PrimaryDignosestVisible
        /// </summary>
        public bool IsPrimaryDignosisVisible
        {
            get { return isPrimaryDignosisVisible; }
            set { this.isPrimaryDignosisVisible = value; this.RaisePropertyChanged("IsPrimaryDignosisVisible"); }
        }

        /// <summary>
        /// Gets or sets the IsDignosisVisible
        /// </summary>
        public bool IsDignosisVisible
        {
            get { return isDignosisVisible; }
            set { this.isDignosisVisible = value; this.RaisePropertyChanged("IsDignosisVisible"); }
        }

        /// <summary>
        /// Gets or sets the IsControlEnable
        /// </summary>
        public bool IsControlEnable
        {
            get { return isControlEnable; }
            set { this.isControlEnable = value; this.RaisePropertyChanged("IsControlEnable"); }
        }

        /// <summary>
        /// Gets or sets the TraigeVisble
        /// </summary>
        public bool IsTraigeVisible
        {
            get { return isTraigeVisble; }
            // The field is spelled isTraigeVisble, but the notice uses the property name
            // IsTraigeVisible, which bindings rely on.
            set { this.isTraigeVisble = value; this.RaisePropertyChanged("IsTraigeVisible"); }
        }

        /// <summary>
        /// Gets or sets the IsTraumaCodeVisible
        /// </summary>
        public bool IsTraumaCodeVisible
        {
            get { return isTraumaCodeVisible; }
            set { this.isTraumaCodeVisible = value; this.RaisePropertyChanged("IsTraumaCodeVisible"); }
        }

        /// <summary>
        /// Gets or sets the IsILResVisible 
        /// </summary>
        public bool IsILResVisible
        {
            get { return isILResVisible; }
            set { this.isILResVisible = value; this.RaisePropertyChanged("IsILResVisible"); }
        }

        /// <summary>
        /// Gets or sets the IsMortalityNumberEnable
        /// </summary>
        public bool IsMortalityNumberEnable
        {
            get { return isMortalityNumberEnable; }
            set { this.isMortalityNumberEnable = value; this.RaisePropertyChanged("IsMortalityNumberEnable"); }
        }

        /// <summary>
        /// Gets or sets the search command
        /// </summary>
        public ICommand SearchCauseOfInjury
        {
            get { return searchCauseOfInjury; }
            set { this.searchCauseOfInjury = value; }
        }

        /// <summary>
        /// Gets or sets the search command
        /// </summary>
        public ICommand SearchEDProcedure
        {
            get { return searchEDProcedure; }
            set { this.searchEDProcedure = value; }
        }
        /// <summary>
        /// Gets or sets the search command
        /// </summary>
        public ICommand SearchHospProcedure
        {
            get { return searchHospProcedure; }
            set { this.searchHospProcedure = value; }
        }

        /// <summary>
        /// Gets or sets the search Cause Of Injury Details
        /// </summary>
        public ObservableCollection<PMHX> SearchCauseofInjuryDetails
        {
            // Search results are kept apart from the chosen items in CauseofInjuryDetails.
            get { return searchCauseofInjuryDetails; }
            set { this.searchCauseofInjuryDetails = value; this.RaisePropertyChanged("SearchCauseofInjuryDetails"); }
        }

        /// <summary>
        /// Gets or sets the search Cause Of Injury Codes Details
        /// </summary>
        public ObservableCollection<PMHX> SearchCauseofInjuryCodesDetails
        {
            get { return searchCauseofInjuryCodesDetails; }
            set { this.searchCauseofInjuryCodesDetails = value; this.RaisePropertyChanged("SearchCauseofInjuryCodesDetails"); }
        }

        /// <summary>
        /// Gets or sets the CauseofInjuryDetails
        /// </summary>
        public ObservableCollection<PMHX> CauseofInjuryDetails
        {
            get { return causeofInjuryDetails; }
            set { this.causeofInjuryDetails = value; this.RaisePropertyChanged("CauseofInjuryDetails"); }
        }

        /// <summary>
        /// Gets or sets the CauseOfInjuryText
        /// </summary>
        public string CauseOfInjuryText
        {
            get { return causeOfInjuryText; }
            set { this.causeOfInjuryText = value; this.RaisePropertyChanged("CauseOfInjuryText"); }
        }

        /// <summary>
        /// Gets or sets the Search Hospital Procedure Details
        /// </summary>
        public ObservableCollection<PMHX> SearchHospitalProcedureDetails
        {
            // Search results; the chosen items are held in HospitalProcedureDetails.
            get { return searchHospitalProcedureDetails; }
            set { this.searchHospitalProcedureDetails = value; this.RaisePropertyChanged("SearchHospitalProcedureDetails"); }
        }

        /// <summary>
        /// Gets or sets the Hospital Procedure Details
        /// </summary>
        public ObservableCollection<PMHX> HospitalProcedureDetails
        {
            get { return hospitalProcedureDetails; }
            set { this.hospitalProcedureDetails = value; this.RaisePropertyChanged("HospitalProcedureDetails"); }
        }

        /// <summary>
        /// Gets or sets the hospitalProcedureText
        /// </summary>
        public string HospitalProcedureText
        {
            get { return hospitalProcedureText; }
            set { this.hospitalProcedureText = value; this.RaisePropertyChanged("HospitalProcedureText"); }
        }

        /// <summary>
        /// Gets or sets the Search ED Procedure Details
        /// </summary>
        public ObservableCollection<PMHX> SearchEDProcedureDetails
        {
            // Search results; the chosen items are held in EDProcedureDetails.
            get { return searchEDProcedureDetails; }
            set { this.searchEDProcedureDetails = value; this.RaisePropertyChanged("SearchEDProcedureDetails"); }
        }

        /// <summary>
        /// Gets or sets the ED Procedure Details
        /// </summary>
        public ObservableCollection<PMHX> EDProcedureDetails
        {
            get { return eDProcedureDetails; }
            set { this.eDProcedureDetails = value; this.RaisePropertyChanged("EDProcedureDetails"); }
        }

        /// <summary>
        /// Gets or sets the EDProcedureText
        /// </summary>
        public string EDProcedureText
        {
            get { return eDProcedureText; }
            set { this.eDProcedureText = value; this.RaisePropertyChanged("EDProcedureText"); }
        }

        /// <summary>
        /// Gets or sets the Search Diagnosis Codes Details
        /// </summary>
        public ObservableCollection<PMHX> SearchDiagnosisCodesDetails
        {
            // Search results; the chosen items are held in DiagnosisDetails.
            get { return searchDiagnosisCodesDetails; }
            set { this.searchDiagnosisCodesDetails = value; this.RaisePropertyChanged("SearchDiagnosisCodesDetails"); }
        }

        /// <summary>
        /// Gets or sets the DiagnosisDetails
        /// </summary>
        public ObservableCollection<PMHX> DiagnosisDetails
        {
            get { return diagnosisDetails; }
            set { this.diagnosisDetails = value; this.RaisePropertyChanged("DiagnosisDetails"); }
        }

        /// <summary>
        /// Gets or sets the DiagnosisText
        /// </summary>
        public string DiagnosisText
        {
            get { return diagnosisText; }
            set { this.diagnosisText = value; this.RaisePropertyChanged("DiagnosisText"); }
        }

        /// <summary>
        /// Gets or sets the search command
        /// </summary>
        public ICommand SearchDiagnosis
        {
            get { return searchDiagnosis; }
            set { this.searchDiagnosis = value; }
        }
    }
}
