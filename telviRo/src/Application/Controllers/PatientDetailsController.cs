/*
 * Sets up and shows the patient details dialog, either for the patient or for a related person,
 * and copies the result back into the caller's main run row. The constructor stores the services,
 * the controller factories and the parent window, then binds the view model through AttachModel.
 * ShowWindow adjusts the same-residence option for a related person, prefills name, SSN and date
 * of birth when the caller comes from the toolbox, and shows the dialog modally. After the dialog
 * closes, it copies the run link and, if shown, the triage values into prMain. Both steps read the
 * PT_MAIN and PR_MAIN entries of Tables, so those entries must exist when ShowWindow runs, or the
 * dictionary indexer throws KeyNotFoundException.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;

#endregion

namespace telviRo.Application.Controllers
{
    public partial class PatientDetailsController : Controller
    {
        #region Variables

        private const string LASTNAME_ELEMENT = "ePatient.02";
        private const string FIRSTNAME_ELEMENT = "ePatient.03";
        private const string DOB_ELEMENT = "ePatient.17";
        private const string WEIGHT_ELEMENT = "eExam.01";
        private readonly IPatientInformationService patientInformationService;
        private readonly ISecondarySurveyService surveyService;
        private readonly ILookupService lookupService;
        private readonly PatientDetails patientsDetails;
        private readonly ChartDetails chartDetails;
        private PatientDetails relativesPatientDetails;
        private readonly IMessageBoxService messageBoxService;
        private DataTable allBarriersToCareTable;
        private DataTable tb_PrCity;
        private DataTable tb_Fips;
        private DataTable allRaceValueTable;
        private DataTable allDnrValueTable;
        private bool PatientUpdated;
        private bool comboCityChanged;
        private bool nameUnknownChanged;
        private bool addressUnknownChanged;
        private bool sameResidenceChanged;
        private bool blnIsLoad;
        private string filterBarriers = string.Empty;
        private Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazySearchController;
        private Func<TableRow, EmailInformationController> lazyEmailInformationController;
        private EmailInformationController emailInformationController;
        private Func<TableRow, PhoneInformationController> lazyPhoneInformationController;
        private PhoneInformationController phoneInformationController;
        private DataTable allCounty;
        private TableRow ImportPtDetails;
        /// <summary>
        /// Holds one row per table, keyed by table name constant. ShowWindow indexes it directly,
        /// with no ContainsKey check.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        private string filterRaceValue = string.Empty;
        private string filterDnrValue = string.Empty;
        /// <summary>
        /// Column names of the PT_MAIN fields that describe the person.
        /// </summary>
        private string[] PatientRelatedDetails = new string[] { "FNAME", "LNAME", "MNAME", "DOB", "AGE","SSN", "ADDR1", "ADDR2", "CITY", "STATE", "ZIP", "COUNTY", "SEX", "COUNTRY" };
        List<string> ImportPatientchangedDetails = new List<string>();
        private ObservableCollection<object> lookupForSearch;

        private ObservableCollection<object> lookupToSave;
        private object[] originalLookupToSave;
        private bool injuryAssessmentPerformed;
        private readonly IMessenger messenger;
        private readonly IView parentWindow;
        private PatientDetailsViewModel model;
        private EmailDetail[] copyOfCollectionEmail;
        private PhoneDetails[] copyOfCollectionPhone;
        private TableRow blankRowPrPTEMAIL;
        private TableRow blankRowPrPTPHONE;
        /// <summary>
        /// Maps each lookup key to the lookup list it loads from. Most keys map to themselves.
        /// DLState maps to State, so the driver's license state choices reuse the state list.
        /// </summary>
        Dictionary<string, string> LookupsRequired =
            new Dictionary<string, string>
                {
                    {LookupStringDeclarations.WEIGHTTYPE, LookupStringDeclarations.WEIGHTTYPE},
                    {LookupStringDeclarations.Suffix, LookupStringDeclarations.Suffix},
                    {LookupStringDeclarations.Race, LookupStringDeclarations.Race},
                    {LookupStringDeclarations.Gender, LookupStringDeclarations.Gender},
                    {LookupStringDeclarations.DNR, LookupStringDeclarations.DNR},
                    {LookupStringDeclarations.SUBSCRIBER, LookupStringDeclarations.SUBSCRIBER},
                    {LookupStringDeclarations.Country, LookupStringDeclarations.Country},
                    {LookupStringDeclarations.BLOODTYPE, LookupStringDeclarations.BLOODTYPE},
                    {LookupStringDeclarations.BarriersToCare, LookupStringDeclarations.BarriersToCare},
                    {LookupStringDeclarations.AgeType, LookupStringDeclarations.AgeType},
                    {LookupStringDeclarations.State, LookupStringDeclarations.State}, 
                    {LookupStringDeclarations.DLState, LookupStringDeclarations.State}, 
                    {LookupStringDeclarations.RELATIONSHIP, LookupStringDeclarations.RELATIONSHIP}, 
                    {LookupStringDeclarations.TRIAGECOLOR, LookupStringDeclarations.TRIAGECOLOR}, 
                    {LookupStringDeclarations.RESIDENT, LookupStringDeclarations.RESIDENT}, 
                    {LookupStringDeclarations.ALLCITYFROMTB_PRCITY,LookupStringDeclarations.ALLCITYFROMTB_PRCITY},
                    {"County","County"},
                    {LookupStringDeclarations.LNAMENEGATIVE,LookupStringDeclarations.LNAMENEGATIVE},
                    {LookupStringDeclarations.FNAMENEGATIVE,LookupStringDeclarations.FNAMENEGATIVE},
                    {LookupStringDeclarations.DOBNEGATIVE,LookupStringDeclarations.DOBNEGATIVE},
                    {LookupStringDeclarations.WEIGHTNEGATIVE,LookupStringDeclarations.WEIGHTNEGATIVE},
                    {LookupStringDeclarations.EMAILTYPE,LookupStringDeclarations.EMAILTYPE},
                    {LookupStringDeclarations.PHONENUMBERTYPE,LookupStringDeclarations.PHONENUMBERTYPE}
                };
        private string originalGender = string.Empty;
        private string originalBodyType = string.Empty;

        List<String> properties = new List<string>();

        #endregion

        #region Constructor

        /// <summary>
        /// Stores every dependency before calling AttachModel, so AttachModel can use any of these
        /// fields. The model parameter is passed on to AttachModel and is not stored by this
        /// constructor.
        /// </summary>
        internal PatientDetailsController(PatientDetailsViewModel model,
            IPatientInformationService patientInformationService, ILookupService lookupService, IMessageBoxService messageBoxService, ISecondarySurveyService surveyService,
                                            PatientDetails patientsDetails, ChartDetails chartDetails, IMessenger messenger, Func<TableRow, EmailInformationController> lazyEmailInformationController, Func<TableRow, PhoneInformationController> lazyPhoneInformationController, Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazySearchController, IView parentWindow)
        {
            this.patientInformationService = patientInformationService;
            this.lookupService = lookupService;
            this.patientsDetails = patientsDetails;
            this.messageBoxService = messageBoxService;
            this.surveyService = surveyService;
            this.chartDetails = chartDetails;
            this.messenger = messenger;
            this.properties = new List<string>();
            this.lazyEmailInformationController = lazyEmailInformationController;
            this.lazyPhoneInformationController = lazyPhoneInformationController;
            this.lazySearchController = lazySearchController;
            this.parentWindow = parentWindow;
            AttachModel(model, this.patientsDetails);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the dialog modally and returns its result: true, false or null. prMain is updated
        /// after the dialog closes whatever the result, so a cancelled dialog still writes PTRUN_ID
        /// and, when visible, the triage values into prMain. prMain and patientInformationModel may
        /// be null, and the steps that use them are skipped.
        /// </summary>
        public bool? ShowWindow(string title, IView parentWindow, PatientDetails patient, ChartViewModel chartModel, TableRow prMain , PatientInformationViewModel patientInformationModel)
        {
            
            model.ChartModel = chartModel;
            model.DisplayTitle = title;
            // Stored so that the same-residence handling can read the related patient's record.
            this.relativesPatientDetails = patient;

            // Applies only when this record is not the patient and a related patient was passed
            // in. Otherwise the same-residence settings are left as they are.
            if (!patientsDetails.IsPatient && relativesPatientDetails != null)
            {
                // An AddressUnknown value of 1 means the related patient has no address to share.
                // The option is then disabled and unchecked, so no stale check stays set.
                if (relativesPatientDetails.AddressUnknown == 1)
                {
                    this.model.IsSameResidenceEnabled = false;
                    this.model.IsSameResidenceChecked = false;
                }
                else
                {
                    this.model.IsSameResidenceEnabled = true;
                    // A weak listener reacts to IsSameResidenceChecked changes without the model
                    // holding a strong reference to this controller. Each call that takes this
                    // branch attaches another listener.
                    this.AddWeakEventListener(model, onSameResidenceChanged, "IsSameResidenceChecked");
                }
            }

            // Prefilling happens only for the patient record and only when the caller opened the
            // dialog from the toolbox. The values overwrite whatever PT_MAIN already holds, before
            // the dialog shows them.
            if (patientsDetails.IsPatient && patientInformationModel != null && patientInformationModel.IsOpenedFromToolBox)
            {
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.FNAME] = patientInformationModel.FName;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.LNAME] = patientInformationModel.LName;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SSN] = patientInformationModel.SSN;
                // An empty or null DOB leaves the stored date untouched, so a blank toolbox field
                // does not clear an existing date. A non-empty value is converted with
                // SafeConvert<DateTime>.
                if (!string.IsNullOrEmpty(patientInformationModel.DOB))
                {
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB] = patientInformationModel.DOB.SafeConvert<DateTime>();
                }
            }
            // Blocks until the dialog closes. Edits made in the dialog go into the Tables rows
            // that the next lines read from.
            var retVal = model.ShowDialog(parentWindow);

            // Runs only for the patient record. A relative's dialog never writes back into the
            // caller's run row.
            if (patientsDetails.IsPatient && prMain != null)
            {
                // Links the caller's run row to the patient run entry held in this controller's
                // PR_MAIN row.
                prMain[ColumnStringDeclarations.PTRUN_ID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTRUN_ID];
                // Triage code and colour are copied together, and only while the triage colour
                // field is visible. Otherwise prMain keeps its own triage values.
                if (this.model.IsTriageColorVisible)
                {
                    prMain["TRIAGE_CODE"] = Tables[TableStringDeclarations.PR_MAIN]["TRIAGE_CODE"];
                    prMain["TRIAGE_COLOR"] = Tables[TableStringDeclarations.PR_MAIN]["TRIAGE_COLOR"];
                }
            }

            // Returned as is, so the caller can tell a confirmed dialog (true) from a cancelled or
            // closed one (false or null).
            return retVal;
        }

        #endregion
    }
}
