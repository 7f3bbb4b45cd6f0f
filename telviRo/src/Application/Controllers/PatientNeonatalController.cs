/*
 * Drives the neonatal details dialog for one patient. It loads the main neonatal row and six
 * multi-valued child tables through IPatientInformationService, exposes them to
 * PatientNeonatalViewModel as dynamic table properties with lookup-backed combo-box and
 * multi-select wrappers, and writes them back on save. For each child table, the existing items
 * are kept as a DataTable snapshot and folded into a delimited ID string on the editable row; on
 * save that string is compared with the snapshot to decide which items to delete and which to
 * insert. The APGAR grid is loaded separately, with its comma-separated scores turned into text
 * through constant lookups. New or edited scores go through a child controller built by an
 * injected factory, and the grid is reloaded afterwards.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Services.Interfaces;
    using log4net;

    /// <summary>
    /// This class handles all the tasks related to Neonatal
    /// </summary>
    public class PatientNeonatalController : Controller
    {
        /// <summary>
        /// Maintains a reference to the PatientNeonatalViewModel.
        /// </summary>
        private PatientNeonatalViewModel model;

        /// <summary>
        /// Maintains the instance of the <see cref="PatientNeonatalController"/> class. 
        /// </summary>
        /// <param name="model">Patient Neonatal View Model.</param>
        /// <param name="patientInformationService">An implementation of <see
        /// cref="IPatientInformationService"/>.</param>
        /// <param name="lookupService">An implementation of <see cref="ILookupService"/>.</param>
        /// <param name="patientsDetails">Patients Details.</param>
        /// <param name="parentWindow">Parent Control.</param>
        /// <param name="messageBoxService">An implementation of <see cref="MessageBoxService"/>.</param>
        /// <param name="lazyPatientNeonatalAPGARController">An implementation of <see cref="PatientNeonatalAPGARController"/>.</param>
        internal PatientNeonatalController(PatientNeonatalViewModel model, IPatientInformationService patientInformationService, ILookupService lookupService, PatientDetails patientsDetails, IView parentWindow, IMessageBoxService messageBoxService, Func<PatientDetails, PatientNeonatalApgar, PatientNeonatalViewModel, PatientNeonatalApgarController> lazyPatientNeonatalAPGARController)
        {
            // The services and patient details are stored before AttachModel runs at the end of
            // the constructor, because loading, lookup filling and command wiring all read these
            // fields; the assignments have to stay ahead of that call.
            this.patientInformationService = patientInformationService;
            this.lookupService = lookupService;
            this.patientsDetails = patientsDetails;
            this.lazyPatientNeonatalAPGARController = lazyPatientNeonatalAPGARController;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;

            // Loading happens eagerly during construction, and no exception is caught here, so a
            // failing service call while reading the patient's rows surfaces from the constructor
            // itself.
            this.AttachModel(model);
        }

        /// <summary>
        /// Gets an implementation of IPatientInformationService used to retrieve Patient information.
        /// </summary>
        private IPatientInformationService patientInformationService;

        /// <summary>
        /// Gets an implementation of ILookupService used to retrieve lookup information.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// Holds the details of the current Patient
        /// </summary>
        private PatientDetails patientsDetails;

        /// <summary>
        /// Maintains the reference of an lazy loaded Neonatal APGAR controller.
        /// </summary>
        private Func<PatientDetails, PatientNeonatalApgar, PatientNeonatalViewModel, PatientNeonatalApgarController> lazyPatientNeonatalAPGARController;

        /// <summary>
        /// Maintains the reference of a Neonatal APGAR controller.
        /// </summary>
        private PatientNeonatalApgarController patientNeonatalAPGARController;

        /// <summary>
        /// Holds all the delivery presentation information.
        /// </summary>
        private DataTable allDeliveryPresentation;

        /// <summary>
        /// Holds all the maternal disease information.
        /// </summary>
        private DataTable allMaternalDisease;

        /// <summary>
        /// Holds all the Delivery complications information.
        /// </summary>
        private DataTable allDeliveryComplications;

        /// <summary>
        /// Holds all the Neo tocolytics information.
        /// </summary>
        private DataTable allNeoTocolytics;

        /// <summary>
        /// Holds all the Neo Memebranes information.
        /// </summary>
        private DataTable allNeoMembranes;

        /// <summary>
        /// Holds all the Neo Eyecare information.
        /// </summary>
        private DataTable allNeoEyecare;

        /// <summary>
        /// Maintains the patient Id.
        /// </summary>
        private decimal? patientId;

        /// <summary>
        /// Maintains the reference of the parent window
        /// </summary>
        private IView parentWindow;

        /// <summary>
        /// Maintains the reference of a MessageBox service.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Holds the lookup table name.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
            { LookupStringDeclarations.NEONATALBLOODTYPE, LookupStringDeclarations.NEONATALBLOODTYPE },
            { LookupStringDeclarations.NEONATALDELIVERYTYPE, LookupStringDeclarations.NEONATALDELIVERYTYPE },
            { LookupStringDeclarations.NEONATALFATALHR, LookupStringDeclarations.NEONATALFATALHR },
            { LookupStringDeclarations.DELIVERYPRESENTATION, LookupStringDeclarations.DELIVERYPRESENTATION },
            { LookupStringDeclarations.MATERNALDISEASE, LookupStringDeclarations.MATERNALDISEASE },
            { LookupStringDeclarations.NEONATALCOMPLICATION, LookupStringDeclarations.NEONATALCOMPLICATION },
            { LookupStringDeclarations.NEOTOCOLYTICS, LookupStringDeclarations.NEOTOCOLYTICS },
            { LookupStringDeclarations.NEOMEMBRANES, LookupStringDeclarations.NEOMEMBRANES }, 
            { LookupStringDeclarations.NEOEYECARE, LookupStringDeclarations.NEOEYECARE }
        };

        /// <summary>
        /// Maintains all the tables required for edit functionality.
        /// </summary>
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Shows the window with the given message.
        /// </summary>
        /// <param name="parentWindow">Parent Control.</param>
        /// <returns>Returns the status of window (true, false or not answered).</returns>
        public bool? ShowWindow(IView parentWindow)
        {
            // set the display title.
            this.model.DisplayTitle = StringDeclarations.PatientNeonatalTitle;

            // The ShowDialog result is returned unchanged and not inspected, because saving and
            // cancelling are handled by the commands wired in AttachModel, which close the model
            // themselves. The parent passed here is separate from the parentWindow field that the
            // APGAR child windows use.
            return this.model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Creates the Constant look up values for the tables.
        /// </summary>
        /// <param name="model">Parent View Model.</param>
        private void CreateConstantLookups(PatientNeonatalViewModel model)
        {
            // This list is written through the parameter, while the lists below go through
            // this.model; both refer to the same view model because AttachModel assigns this.model
            // before FillLookUps passes the same instance here. Gestational age runs in whole
            // weeks from 20 to 40, with a leading blank entry whose Value is null so that no
            // selection can be shown.
            model.Lookups[LookupStringDeclarations.GESTATIONALAGE] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "20", Value = 20 },
                new LookupValue() { Display = "21", Value = 21 },
                new LookupValue() { Display = "22", Value = 22 },
                new LookupValue() { Display = "23", Value = 23 },
                new LookupValue() { Display = "24", Value = 24 },
                new LookupValue() { Display = "25", Value = 25 },
                new LookupValue() { Display = "26", Value = 26 },
                new LookupValue() { Display = "27", Value = 27 },
                new LookupValue() { Display = "28", Value = 28 },
                new LookupValue() { Display = "29", Value = 29 },
                new LookupValue() { Display = "30", Value = 30 },
                new LookupValue() { Display = "31", Value = 31 },
                new LookupValue() { Display = "32", Value = 32 },
                new LookupValue() { Display = "33", Value = 33 },
                new LookupValue() { Display = "34", Value = 34 },
                new LookupValue() { Display = "35", Value = 35 },
                new LookupValue() { Display = "36", Value = 36 },
                new LookupValue() { Display = "37", Value = 37 },
                new LookupValue() { Display = "38", Value = 38 },
                new LookupValue() { Display = "39", Value = 39 },
                new LookupValue() { Display = "40", Value = 40 }
            };

            // GetNeonatalAPGARInformation matches each record's stored interval against these
            // Values, so a stored 5 is shown as "5 Min"; a stored interval other than 1, 5 or 10
            // has no entry to match.
            this.model.Lookups[LookupStringDeclarations.INTERVAL] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "1 Min", Value = 1 },
                new LookupValue() { Display = "5 Min", Value = 5 },
                new LookupValue() { Display = "10 Min", Value = 10 }
            };

            // This list and the four scoring lists after it each map a score of 0, 1 or 2 to its
            // text, and GetNeonatalAPGARInformation decodes the APGAR string through them. A 1 in
            // the appearance position shows as "Body Pink, Ext. Blue"; the comma inside that text
            // does not affect parsing, because only the stored numeric scores are split on commas.
            this.model.Lookups[LookupStringDeclarations.APPEARANCE] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "Blue, Pale", Value = 0 },
                new LookupValue() { Display = "Body Pink, Ext. Blue", Value = 1 },
                new LookupValue() { Display = "Pink", Value = 2 },
            };

            // Activity is read from the third position of the stored APGAR string, so a 2 there
            // shows as "Good Flextion".
            this.model.Lookups[LookupStringDeclarations.ACTIVITY] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "Limp", Value = 0 },
                new LookupValue() { Display = "Some Flexion", Value = 1 },
                new LookupValue() { Display = "Good Flextion", Value = 2 }
            };

            // Pulse is read from the first position of the stored APGAR string; a 1 there shows as
            // "<100".
            this.model.Lookups[LookupStringDeclarations.PULSE] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "Absent", Value = 0 },
                new LookupValue() { Display = "<100", Value = 1 },
                new LookupValue() { Display = ">100", Value = 2 }
            };

            // Respiration is read from the second position of the stored APGAR string; a 0 there
            // shows as "Absent".
            this.model.Lookups[LookupStringDeclarations.RESPIRATION] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "Absent", Value = 0 },
                new LookupValue() { Display = "Weak", Value = 1 },
                new LookupValue() { Display = "Strong", Value = 2 }
            };

            // Irritability is read from the fourth position of the stored APGAR string; a 2 there
            // shows as "Good Motion".
            this.model.Lookups[LookupStringDeclarations.IRRITABILITY] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "No Response", Value = 0 },
                new LookupValue() { Display = "Some Motion", Value = 1 },
                new LookupValue() { Display = "Good Motion", Value = 2 }
            };

            this.model.Lookups[LookupStringDeclarations.IRRITABILITY] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "No Response", Value = 0 },
                new LookupValue() { Display = "Some Motion", Value = 1 },
                new LookupValue() { Display = "Good Motion", Value = 2 }
            };

            // The unit list has no blank entry, which matches AttachModel and SaveNeonatalDetails
            // defaulting an empty unit to "kg". Each Value is the unit text itself rather than a
            // number, because that text is what gets written to the birth weight unit column.
            this.model.Lookups[LookupStringDeclarations.WEIGHTUNIT] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = "kg", Value = "kg" },
                new LookupValue() { Display = "g", Value = "g" }
            };

            // Days run from 1 to 6 and feed the separate gestational-days column next to the
            // whole-week age, so 38 weeks and 4 days is held as 38 in one column and 4 in the
            // other; the blank entry stores null.
            this.model.Lookups[LookupStringDeclarations.GESTATIONALDAYS] = new ObservableCollection<object>()
            {
                new LookupValue() { Display = string.Empty, Value = null },
                new LookupValue() { Display = "1", Value = 1 },
                new LookupValue() { Display = "2", Value = 2 },
                new LookupValue() { Display = "3", Value = 3 },
                new LookupValue() { Display = "4", Value = 4 },
                new LookupValue() { Display = "5", Value = 5 },
                new LookupValue() { Display = "6", Value = 6 }
            };
        }

        /// <summary>
        /// Gets the display value for corresponding lookup tables.
        /// </summary>
        /// <param name="lookUpTableName">Lookup table name.</param>
        /// <param name="value">Selected value.</param>
        /// <returns>Returns the display value corresponds to the selected value.</returns>
        private string GetDisplayValue(string lookUpTableName, string value)
        {
            // Empty input short-circuits to an empty string, so a reading with no interval or
            // score gets a blank cell instead of going through the lookup.
            if (!string.IsNullOrEmpty(value.ToSafeString()))
            {
                // Matching is by text: each entry's Value is turned into a string and compared
                // with the input, so the numeric 5 in the interval list matches "5" and returns "5
                // Min". The input must match exactly one entry, because SingleOrDefault throws
                // when several match and yields null when none does, which leaves no Display to
                // read. The lookup key is used as given, not upper-cased.
                return (this.model.Lookups[lookUpTableName].SingleOrDefault(l => (l as LookupValue).Value.ToSafeString() == value) as LookupValue).Display; 
            }

            return string.Empty;
        }

        /// <summary>
        /// Attaches the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        private void AttachModel(PatientNeonatalViewModel model)
        {
            // The Tracer scope covers every service call in the load, and the using block disposes
            // it whether loading finishes or throws.
            using (new Tracer("PatientNeonatalController-AttachModel"))
            {
                // The model is assigned first because every later step, from RegisterTables to the
                // command wiring, goes through this.model.
                this.model = model;

                // An empty grid collection is set first so the view has something to bind to until
                // GetNeonatalAPGARInformation replaces it near the end of this method.
                this.model.NeonatalApgarInformation = new ObservableCollection<PatientNeonatalApgar>();

                // Get the Patient ID
                this.patientId = this.patientsDetails.PTID;

                // Get the Neonatal information
                this.tables[TableStringDeclarations.PT_NEONATAL] = this.patientInformationService.GetEditableNeonatalDetails(this.patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.PTID] = this.patientId;
                // The commit comes after the patient id is written and before the birth weight
                // unit default is applied, so any change made further down happens after this
                // commit.
                this.tables[TableStringDeclarations.PT_NEONATAL].AcceptChanges();

                // Set the default weight unit when the weight is available and pt_neonatal table weight unit is null
                if (string.IsNullOrEmpty(this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT_UNIT].ToSafeString()))
                {
                    // A missing unit becomes "kg" so the unit combo, whose list has no blank
                    // entry, has a value to select.
                    this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT_UNIT] = "kg";
                }

                if (!string.IsNullOrEmpty(this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT].ToSafeString()))
                {
                    double birthweight = Convert.ToDouble(this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT]);

                    // Writing the double back changes the type of the column's value, not the
                    // number it holds.
                    this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT] = birthweight;
                }

                // Get the delivery presentation information
                this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION] = this.patientInformationService.GetEditableDeliveryPresentation(patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.PTID] = this.patientId;
                // Every child table follows the same steps: fetch the editable row, stamp the
                // patient id, commit, load the patient's existing items as a snapshot, then fill
                // the row's ID column with their IDs. The snapshot field set next is read again by
                // the matching Save method, which compares the user's selection against it.
                this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION].AcceptChanges();

                // Get the delivery presentation information from the DataTable
                this.allDeliveryPresentation = this.patientInformationService.GetDeliveryPresentation(patientId);

                // Get all present delivery presentation types
                this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.ID] = GetAllDeliveryPresentation();

                // Get the maternal disease information
                this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE] = this.patientInformationService.GetEditableMaternalDisease(patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.PTID] = this.patientId;
                // Maternal diseases go through the same snapshot and ID-list steps;
                // allMaternalDisease is what SaveMaternalDisease later reconciles against.
                this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE].AcceptChanges();

                // Get the Maternal Disease information from the DataTable
                this.allMaternalDisease = this.patientInformationService.GetMaternalDisease(patientId);

                // Get all present maternal disease
                this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.ID] = GetAllMaternalDisease();

                // Get the delivery complications information
                this.tables[TableStringDeclarations.PT_DELIVERY_COMP] = this.patientInformationService.GetEditableDeliveryComplications(patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.PTID] = this.patientId;
                // The delivery complications snapshot loaded next is reused by
                // SaveDeliveryComplication to find which complications were removed or added.
                this.tables[TableStringDeclarations.PT_DELIVERY_COMP].AcceptChanges();

                // Get the delivery complications details from the DataTable
                this.allDeliveryComplications = this.patientInformationService.GetDeliveryComplications(patientId);

                // Get all present delivery complications
                this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.ID] = GetAllDeliveryComplications();

                // Get the neotocolytics information
                this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS] = this.patientInformationService.GetEditableNeoTocolytics(patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.PTID] = this.patientId;
                // The allNeoTocolytics snapshot loaded next serves both GetAllNeoTocolytics now
                // and SaveNeoTocolytics later.
                this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS].AcceptChanges();

                // Get the Neo Tocolytics details from the DataTable
                this.allNeoTocolytics = this.patientInformationService.GetNeoTocolytics(patientId);

                // Get all present Neo Tocolytics complications
                this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.ID] = GetAllNeoTocolytics();

                // Get the neomembranes information
                this.tables[TableStringDeclarations.PT_NEO_MEMBRANES] = this.patientInformationService.GetEditableNeoMembranes(patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.PTID] = this.patientId;
                // The allNeoMembranes snapshot loaded next serves both GetAllNeoMembranes now and
                // SaveNeoMembranes later.
                this.tables[TableStringDeclarations.PT_NEO_MEMBRANES].AcceptChanges();

                // Get the Neo Membranesinformation from the DataTable
                this.allNeoMembranes = this.patientInformationService.GetNeoMembranes(patientId);

                // Get all present Neo Membranes complications
                this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.ID] = GetAllNeoMembranes();

                // Get the neoeyecare information
                this.tables[TableStringDeclarations.PT_NEO_EYECARE] = this.patientInformationService.GetEditableNeoEyecare(patientId);

                // Set the Patient Id
                this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.PTID] = this.patientId;
                // This is the last of the six child tables; all seven rows must be in this.tables
                // before RegisterTables runs, because it registers only what the dictionary holds.
                this.tables[TableStringDeclarations.PT_NEO_EYECARE].AcceptChanges();

                // Get the Neo Eyecare details from the DataTable
                this.allNeoEyecare = this.patientInformationService.GetNeoEyecare(patientId);

                // Get all present Neo Eyecare
                this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.ID] = GetAllNeoEyecare();

                // Register all the tables required for edit
                this.RegisterTables();

                // Populate the lookups
                this.FillLookUps(model);

                // Adds the combobox properties
                this.AddComboBoxProperty();

                // Adds the multiple selection properties
                this.AddMultipleSelectionProperty();

                // Loads the neonatal APGAR grid
                this.GetNeonatalAPGARInformation();

                // Commands are wired last, after the tables, lookups and dynamic properties exist,
                // because each handler reads them. Save, cancel and new have no can-execute check,
                // so they are always enabled.
                this.model.SaveCommand = new RelayCommand<PatientNeonatalViewModel>(
                 o => this.SaveNeonatalDetails());

                this.model.CancelCommand = new RelayCommand<PatientNeonatalViewModel>(
                    o => this.CancelCommand());

                this.model.NewApgarCommand = new RelayCommand<PatientNeonatalViewModel>(
                  o => this.NewApgarCommand());

                // Open/edit and delete are enabled only while SelectedNeonatalApgarInformation is
                // not null, and both checks read that same value.
                this.model.OpenEditApgarCommand = new RelayCommand<PatientNeonatalViewModel>(
                    o => this.EditAPGARCommand(),
                    o => this.CanEditAPGARCommand());

                this.model.DeleteApgarCommand = new RelayCommand<PatientNeonatalViewModel>(
                    o => this.DeleteAPGARCommand(),
                    o => this.CanDeleteAPGARCommand());
                this.model.MouseDoubleClickCommand = new RelayCommand<OtherPatientInfoViewModel>(
                    o => this.MouseDoubleClickCommand());
            }
        }


        /// <summary>
        /// Runs the edit path for a double-clicked grid row. It calls EditAPGARCommand directly, so
        /// OpenEditApgarCommand's can-execute check does not apply, and the null test below takes
        /// its place.
        /// </summary>
        private void MouseDoubleClickCommand()
        {
            // Without this test EditAPGARCommand would pass a null record to the factory, the same
            // argument NewApgarCommand uses for a new reading, so a double-click with nothing
            // selected would open a blank reading instead of an edit.
            if (this.model.SelectedNeonatalApgarInformation != null)
            {
                // Edit or open the record
                this.EditAPGARCommand();
            }
        }
        /// <summary>
        /// Gets the Neonatal Apgar Information.
        /// </summary>
        private void GetNeonatalAPGARInformation()
        {
            // The whole grid is rebuilt from the service every time, so this runs after each add,
            // edit and delete to pick up what the APGAR window or the service changed.
            using (new Tracer("PatientNeonatalController-GetNeonatalAPGARInformation"))
            {
                // The results are copied into a new collection, so the grid gets a fresh instance
                // at the end rather than edits to the one it is bound to.
                ObservableCollection<PatientNeonatalApgar> patientNeonatalApgarDetails = new ObservableCollection<PatientNeonatalApgar>(this.patientInformationService.GetNeonatalApgarInformation(this.patientId));

                for (int i = 0; i < patientNeonatalApgarDetails.Count; i++)
                {
                    // Apgar holds five comma-separated scores in the order pulse, respiration,
                    // activity, irritability and appearance, matching the indexes read below. For
                    // example, "2,1,2,0,1" shows as >100, Weak, Good Flextion, No Response and
                    // Body Pink, Ext. Blue.
                    string[] apgarValues = patientNeonatalApgarDetails[i].Apgar.ToSafeString().Split(',');

                    // A record whose string does not split into exactly five parts keeps its
                    // fields as loaded, and its interval text is not set either. An empty string
                    // splits into a single part, so it takes this path.
                    if (apgarValues.Length == 5)
                    {
                        // The interval comes from its own property, not from the score string; a
                        // stored 10 becomes "10 Min".
                        patientNeonatalApgarDetails[i].DisplayInterval = this.GetDisplayValue(LookupStringDeclarations.INTERVAL, patientNeonatalApgarDetails[i].Interval.ToSafeString());
                        // Each score is replaced in place by its text, so after the loop Pulse and
                        // the other four properties hold display text rather than the raw digits.
                        patientNeonatalApgarDetails[i].Pulse = this.GetDisplayValue(LookupStringDeclarations.PULSE, apgarValues[0].ToSafeString());
                        patientNeonatalApgarDetails[i].Respiration = this.GetDisplayValue(LookupStringDeclarations.RESPIRATION, apgarValues[1].ToSafeString());
                        patientNeonatalApgarDetails[i].Activity = this.GetDisplayValue(LookupStringDeclarations.ACTIVITY, apgarValues[2].ToSafeString());
                        patientNeonatalApgarDetails[i].Irritability = this.GetDisplayValue(LookupStringDeclarations.IRRITABILITY, apgarValues[3].ToSafeString());
                        patientNeonatalApgarDetails[i].Appearance = this.GetDisplayValue(LookupStringDeclarations.APPEARANCE, apgarValues[4].ToSafeString());
                    }
                }

                // The bound collection is replaced in one step, and the records keep the order in
                // which the service returned them.
                this.model.NeonatalApgarInformation = patientNeonatalApgarDetails;
            }
        }

        /// <summary>
        /// Registers the table.
        /// </summary>
        private void RegisterTables()
        {
            using (new Tracer("PatientNeonatalController-RegisterTables"))
            {
                // Every entry in this.tables becomes a named table property on the model.
                // AddPropertyForComboBox and AddPropertyForMultipleSelection look these properties
                // up, so this has to run before them.
                this.tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
            }
        }

        /// <summary>
        /// Gets all the present delivery presentation types
        /// </summary>
        /// <returns>Returns the string.</returns>
        private string GetAllDeliveryPresentation()
        {
            using (new Tracer("PatientNeonatalController-GetAllDeliveryPresentation"))
            {
                StringBuilder allDeliveryPresentationTypes = new StringBuilder();

                // Rows come from the allDeliveryPresentation snapshot, which AttachModel must load
                // before calling this.
                foreach (DataRow s in this.allDeliveryPresentation.Rows)
                {
                    allDeliveryPresentationTypes.Append(s[ColumnStringDeclarations.ID].ToSafeString());
                    // Every ID is followed by the delimiter, including the last, so IDs 3 and 7
                    // give "3", delimiter, "7", delimiter. The trailing delimiter does no harm,
                    // because each reader splits with RemoveEmptyEntries.
                    allDeliveryPresentationTypes.Append(StringDeclarations.StringDelimiter);
                }

                // An empty snapshot gives an empty string, which the multi-select getter turns
                // into an empty list.
                return allDeliveryPresentationTypes.ToString();
            }
        }

        /// <summary>
        /// Gets all the present delivery complications
        /// </summary>
        /// <returns>Returns the string.</returns>
        private string GetAllDeliveryComplications()
        {
            using (new Tracer("PatientNeonatalController-GetAllDeliveryComplications"))
            {
                StringBuilder allDeliveryComplications = new StringBuilder();

                // This uses the same delimiter-after-every-ID format as
                // GetAllDeliveryPresentation, built from the delivery complications snapshot.
                foreach (DataRow m in this.allDeliveryComplications.Rows)
                {
                    allDeliveryComplications.Append(m[ColumnStringDeclarations.ID].ToSafeString());
                    allDeliveryComplications.Append(StringDeclarations.StringDelimiter);
                }

                return allDeliveryComplications.ToString();
            }
        }

        /// <summary>
        /// Gets all the Neo Tocolytics present
        /// </summary>
        /// <returns>Returns the string.</returns>
        private string GetAllNeoTocolytics()
        {
            using (new Tracer("PatientNeonatalController-GetAllNeoTocolytics"))
            {
                StringBuilder allNeoTocolytics = new StringBuilder();

                // This uses the same format, built from the allNeoTocolytics snapshot; two
                // tocolytic rows give two IDs, each followed by the delimiter.
                foreach (DataRow m in this.allNeoTocolytics.Rows)
                {
                    allNeoTocolytics.Append(m[ColumnStringDeclarations.ID].ToSafeString());
                    allNeoTocolytics.Append(StringDeclarations.StringDelimiter);
                }

                return allNeoTocolytics.ToString();
            }
        }

        /// <summary>
        /// Gets all the Neo Memebranes present.
        /// </summary>
        /// <returns>Returns the string.</returns>
        private string GetAllNeoMembranes()
        {
            using (new Tracer("PatientNeonatalController-GetAllNeoMembranes"))
            {
                StringBuilder allNeoMembranes = new StringBuilder();

                // This uses the same format, built from the allNeoMembranes snapshot, so it must
                // be called only after that snapshot has been assigned.
                foreach (DataRow m in this.allNeoMembranes.Rows)
                {
                    allNeoMembranes.Append(m[ColumnStringDeclarations.ID].ToSafeString());
                    allNeoMembranes.Append(StringDeclarations.StringDelimiter);
                }

                return allNeoMembranes.ToString();
            }
        }

        /// <summary>
        /// Gets all the Neo Eyecare present.
        /// </summary>
        /// <returns>Returns the string.</returns>
        private string GetAllNeoEyecare()
        {
            using (new Tracer("PatientNeonatalController-GetAllNeoEyecare"))
            {
                StringBuilder allNeoEyecare = new StringBuilder();

                // This uses the same format, built from the allNeoEyecare snapshot; no rows give
                // an empty string.
                foreach (DataRow m in this.allNeoEyecare.Rows)
                {
                    allNeoEyecare.Append(m[ColumnStringDeclarations.ID].ToSafeString());
                    allNeoEyecare.Append(StringDeclarations.StringDelimiter);
                }

                return allNeoEyecare.ToString();
            }
        }

        /// <summary>
        /// Gets all the maternal disease present.
        /// </summary>
        /// <returns>Returns the string.</returns>
        private string GetAllMaternalDisease()
        {
            using (new Tracer("PatientNeonatalController-GetAllMaternalDisease"))
            {
                StringBuilder allMaternalDisease = new StringBuilder();

                // This uses the same format, built from the allMaternalDisease snapshot loaded
                // just before the call in AttachModel.
                foreach (DataRow m in this.allMaternalDisease.Rows)
                {
                    allMaternalDisease.Append(m[ColumnStringDeclarations.ID].ToSafeString());
                    allMaternalDisease.Append(StringDeclarations.StringDelimiter);
                }

                return allMaternalDisease.ToString();
            }
        }

        /// <summary>
        /// Save the Neonatal details.
        /// </summary>
        private void SaveNeonatalDetails()
        {
            // The main neonatal row is saved first and the six child tables after it, each through
            // its own service call. The window closes only after all of them return, so an
            // exception partway through skips the remaining saves and the close.
            using (new Tracer("PatientNeonatalController-SaveNeonatalDetails"))
            {
                // Both times are read as text so they can be tested with TryParse before
                // conversion; an empty or unparsable value becomes null below.
                string temp1 = this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.LABORTIME].ToSafeString();
                string temp2 = this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHTIME].ToSafeString();
                DateTime value;

                // TryParse is used only as a test and its parsed value is discarded; SafeConvert
                // produces the value that is kept.
                DateTime? laborTime = DateTime.TryParse(temp1, out value) ? temp1.SafeConvert<DateTime>() : default(DateTime?);
                DateTime? birthTime = DateTime.TryParse(temp2, out value) ? temp2.SafeConvert<DateTime>() : default(DateTime?);

                // A lifted comparison with a null side is false, so this stops the save only when
                // both times are present. Labor at 10:30 and birth at 09:15 on the same day stop
                // it, while a missing birth time lets the save go on.
                if (laborTime > birthTime)
                {
                    this.messageBoxService.ShowOk(StringDeclarations.Information, "Time of Labor should not be greater than Time of Birth", CustomDialogIcon.Information);

                    // Returning here saves nothing at all and leaves the window open, so the user
                    // can correct the times.
                    return;
                }

                // Set the default weight unit when the pt_neonatal table weight unit is null
                if (string.IsNullOrEmpty(this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT_UNIT].ToSafeString()))
                {
                    // The default is applied again because clearing the unit combo makes its
                    // setter store null.
                    this.tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHWEIGHT_UNIT] = "kg";
                }

                // Save to the database
                this.patientInformationService.SavePatientDetails(this.tables[TableStringDeclarations.PT_NEONATAL], ColumnStringDeclarations.SQL_PT_NEONATAL_ID, TableStringDeclarations.PT_NEONATAL, ColumnStringDeclarations.SQL_PT_NEONATAL_ID);

                // Save the delivery presentation
                this.SaveDeliveryPresentation();

                // Save the maternal disease
                this.SaveMaternalDisease();

                // Save the delivery complication
                this.SaveDeliveryComplication();

                // Save the Neo Tocolytics
                this.SaveNeoTocolytics();

                // Save the Neo Membranes
                this.SaveNeoMembranes();

                // Save the Neo Eyecare
                this.SaveNeoEyecare();

                // Close the window
                this.model.Close();
            }
        }

        /// <summary>
        /// Determines whether the specified row has been modified.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>
        /// <c>true</c> if the specified row has been modified; otherwise, <c>false</c>.
        /// </returns>
        private bool IsRowModified(string tableName)
        {
            object currentValue = null;

            // Every property of the row is walked, and the loop stops at the first one whose
            // original and current values differ.
            for (int i = 0; i < this.tables[tableName].PropertyNames.Length; i++)
            {
                // The original value is turned into text straight away, so the comparison below
                // works on strings on both sides.
                object originalValue = this.tables[tableName].GetOriginalValue(this.tables[tableName].PropertyNames[i]).ToSafeString();
                currentValue = this.tables[tableName][this.tables[tableName].PropertyNames[i]];

                // Both sides are compared as trimmed text, so a value that only gained surrounding
                // spaces, such as "abc" becoming "abc ", does not count as a change.
                if (originalValue.ToSafeString().Trim() != currentValue.ToSafeString().Trim())
                {
                    return true;
                }
            }

            return false;
        }

        #region SaveChanges

        /// <summary>
        /// Save the delivery presentation.
        /// </summary>
        private void SaveDeliveryPresentation()
        {
            using (new Tracer("PatientNeonatalController-SaveDeliveryPresentation"))
            {
                // The selection lives in the row's ID column as delimiter-joined IDs, written by
                // GetAllDeliveryPresentation at load or by the multi-select setter. Empty pieces
                // from a trailing delimiter are dropped.
                string[] presentationTypes = this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                // The editable row is reused as the argument for every delete and insert below, so
                // the patient id is set once here, while the ID and key columns are overwritten
                // for each call.
                this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.PTID] = this.patientId;

                // First pass: each snapshot row whose ID is no longer selected and whose key is
                // not null is deleted by copying its key and ID into the reused row. With snapshot
                // IDs 3 and 7 and a selection of 7 and 9, only 3 is deleted here.
                this.allDeliveryPresentation.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (presentationTypes.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PT_DELIVERY_PRESENTATION_ID] != null)
                        {
                            this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.SQL_PT_DELIVERY_PRESENTATION_ID] = r[ColumnStringDeclarations.SQL_PT_DELIVERY_PRESENTATION_ID];
                            this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                            // After this call the row's ID column holds the deleted item's ID
                            // rather than the selection. The selection was split into
                            // presentationTypes beforehand, so this overwrite does not affect the
                            // second pass.
                            this.patientInformationService.DeleteDeliveryPresentation(this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION]);
                        }
                    });

                // Second pass: each selected ID missing from the snapshot is inserted. In the same
                // example only 9 is inserted and 7 is left alone. The snapshot is not updated
                // during the loop, so an ID listed twice would be inserted twice.
                presentationTypes.ForEach(v =>
                {
                    if (this.allDeliveryPresentation.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {
                        this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.ID] = v;
                        // The key is cleared because an earlier delete may have left a snapshot
                        // row's key in the reused row, and an insert should not carry it.
                        this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION][ColumnStringDeclarations.SQL_PT_DELIVERY_PRESENTATION_ID] = null;
                        this.patientInformationService.InsertDeliveryPresentation(this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION]);
                    }
                });
            }
        }

        /// <summary>
        /// Save the Maternal Disease.
        /// </summary>
        private void SaveMaternalDisease()
        {
            using (new Tracer("PatientNeonatalController-SaveMaternalDisease"))
            {
                // This is the same two-pass reconciliation as SaveDeliveryPresentation, run
                // against the allMaternalDisease snapshot and keyed by the maternal disease key
                // column.
                string[] maternalDisease = this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.PTID] = this.patientId;

                this.allMaternalDisease.Rows.Cast<DataRow>().ForEach(r =>
                {
                    if (maternalDisease.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PT_MATERNAL_DISEASE_ID] != null)
                    {
                        this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.SQL_PT_MATERNAL_DISEASE_ID] = r[ColumnStringDeclarations.SQL_PT_MATERNAL_DISEASE_ID];
                        this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                        this.patientInformationService.DeleteMaternalDisease(this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE]);
                    }
                });

                maternalDisease.ForEach(v =>
                {
                    if (this.allMaternalDisease.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {
                        this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.ID] = v;
                        // The key column is cleared for the same reason as in
                        // SaveDeliveryPresentation: the reused row may still hold the key of a
                        // disease deleted in the first pass.
                        this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE][ColumnStringDeclarations.SQL_PT_MATERNAL_DISEASE_ID] = null;
                        this.patientInformationService.InsertMaternalDisease(this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE]);
                    }
                });
            }
        }

        /// <summary>
        /// Save the Delivery complications.
        /// </summary>
        private void SaveDeliveryComplication()
        {
            using (new Tracer("PatientNeonatalController-SaveDeliveryComplication"))
            {
                // This is the same reconciliation for delivery complications; the selection string
                // is split before the first pass overwrites the ID column.
                string[] deliveryComplications = this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.PTID] = this.patientId;

                this.allDeliveryComplications.Rows.Cast<DataRow>().ForEach(r =>
                {
                    if (deliveryComplications.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PT_DELIVERY_COMP_ID] != null)
                    {
                        this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.SQL_PT_DELIVERY_COMP_ID] = r[ColumnStringDeclarations.SQL_PT_DELIVERY_COMP_ID];
                        this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                        this.patientInformationService.DeleteDeliveryComplication(this.tables[TableStringDeclarations.PT_DELIVERY_COMP]);
                    }
                });

                deliveryComplications.ForEach(v =>
                {
                    if (this.allDeliveryComplications.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {
                        this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.ID] = v;
                        this.tables[TableStringDeclarations.PT_DELIVERY_COMP][ColumnStringDeclarations.SQL_PT_DELIVERY_COMP_ID] = null;
                        this.patientInformationService.InsertDeliveryComplication(this.tables[TableStringDeclarations.PT_DELIVERY_COMP]);
                    }
                });
            }
        }

        /// <summary>
        /// Save the Neo Tocolytics.
        /// </summary>
        private void SaveNeoTocolytics()
        {
            using (new Tracer("PatientNeonatalController-SaveNeoTocolytics"))
            {
                // This is the same reconciliation for tocolytics. If nothing is selected, every
                // snapshot row that has a key is deleted and nothing is inserted.
                string[] neoTocolytics = this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.PTID] = this.patientId;

                this.allNeoTocolytics.Rows.Cast<DataRow>().ForEach(r =>
                {
                    if (neoTocolytics.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PT_NEO_TOCOLYTICS_ID] != null)
                    {
                        this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.SQL_PT_NEO_TOCOLYTICS_ID] = r[ColumnStringDeclarations.SQL_PT_NEO_TOCOLYTICS_ID];
                        this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                        this.patientInformationService.DeleteNeoTocolytics(this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS]);
                    }
                });

                neoTocolytics.ForEach(v =>
                {
                    if (this.allNeoTocolytics.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {
                        this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.ID] = v;
                        this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS][ColumnStringDeclarations.SQL_PT_NEO_TOCOLYTICS_ID] = null;
                        this.patientInformationService.InsertNeoTocolytics(this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS]);
                    }
                });
            }
        }

        /// <summary>
        /// Save the Neo Membranes.
        /// </summary>
        private void SaveNeoMembranes()
        {
            using (new Tracer("PatientNeonatalController-SaveNeoMembranes"))
            {
                // This is the same reconciliation for membranes. If the selection matches the
                // snapshot exactly, neither pass calls the service.
                string[] neoMembranes = this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.PTID] = this.patientId;

                this.allNeoMembranes.Rows.Cast<DataRow>().ForEach(r =>
                {
                    if (neoMembranes.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PT_NEO_MEMBRANES_ID] != null)
                    {
                        this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.SQL_PT_NEO_MEMBRANES_ID] = r[ColumnStringDeclarations.SQL_PT_NEO_MEMBRANES_ID];
                        this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                        this.patientInformationService.DeleteNeoMembranes(this.tables[TableStringDeclarations.PT_NEO_MEMBRANES]);
                    }
                });

                neoMembranes.ForEach(v =>
                {
                    if (this.allNeoMembranes.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {
                        this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.ID] = v;
                        this.tables[TableStringDeclarations.PT_NEO_MEMBRANES][ColumnStringDeclarations.SQL_PT_NEO_MEMBRANES_ID] = null;
                        this.patientInformationService.InsertNeoMembranes(this.tables[TableStringDeclarations.PT_NEO_MEMBRANES]);
                    }
                });
            }
        }

        /// <summary>
        /// Save the Neo Eyecare.
        /// </summary>
        private void SaveNeoEyecare()
        {
            using (new Tracer("PatientNeonatalController-SaveNeoEyecare"))
            {
                // This is the same reconciliation for eye care, the last child table that
                // SaveNeonatalDetails saves before closing the window.
                string[] neoEyecares = this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.PTID] = this.patientId;

                this.allNeoEyecare.Rows.Cast<DataRow>().ForEach(r =>
                {
                    if (neoEyecares.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PT_NEO_EYECARE_ID] != null)
                    {
                        this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.SQL_PT_NEO_EYECARE_ID] = r[ColumnStringDeclarations.SQL_PT_NEO_EYECARE_ID];
                        this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                        this.patientInformationService.DeleteNeoEyecare(this.tables[TableStringDeclarations.PT_NEO_EYECARE]);
                    }
                });

                neoEyecares.ForEach(v =>
                {
                    if (this.allNeoEyecare.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {
                        this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.ID] = v;
                        this.tables[TableStringDeclarations.PT_NEO_EYECARE][ColumnStringDeclarations.SQL_PT_NEO_EYECARE_ID] = null;
                        this.patientInformationService.InsertNeoEyecare(this.tables[TableStringDeclarations.PT_NEO_EYECARE]);
                    }
                });
            }
        }

        #endregion SaveChanges

        /// <summary>
        /// Fills the lookups.
        /// </summary>
        private void FillLookUps(PatientNeonatalViewModel model)
        {
            using (new Tracer("PatientNeonatalController-FillLookUps"))
            {
                // Each required lookup is fetched from ILookupService and stored under its
                // upper-cased name, the casing the combo-box and multi-select properties use when
                // they read Lookups.
                this.lookupsRequired.ForEach(l =>
                    {
                        // The key and value of each lookupsRequired entry are the same constant,
                        // so the stored name and the name requested from the service are the same
                        // string.
                        model.Lookups[l.Key.ToUpper()] = new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()));
                    });

                // The constant lists are added after the service lookups, so a constant list with
                // the same key as a service lookup would replace it.
                this.CreateConstantLookups(model);
            }
        }

        /// <summary>
        /// Adds the combo box property.
        /// </summary>
        private void AddComboBoxProperty()
        {
            // Adds the PT_NEONATAL Gestational Age.
            this.AddPropertyForComboBox(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEONATAL,
                propertyName: PropertyStringDeclarations.GESTATIONALAGEVALUE,
                lookupType: LookupStringDeclarations.GESTATIONALAGE,
                lookupForProperty: ColumnStringDeclarations.GESTAGE,
                nullValue: default(decimal?));

            // Adds the PT_NEONATAL Neonatal Gestational Days.
            this.AddPropertyForComboBox(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEONATAL,
                propertyName: PropertyStringDeclarations.GESTATIONALDAYSVALUE,
                lookupType: LookupStringDeclarations.GESTATIONALDAYS,
                lookupForProperty: ColumnStringDeclarations.GESTAGE_DAYS,
                nullValue: default(decimal?));

            // Adds the PT_NEONATAL Neonatal Blood Type.
            this.AddPropertyForComboBox(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEONATAL,
                propertyName: PropertyStringDeclarations.NEONATALBLOOD_TYPEVALUE,
                lookupType: LookupStringDeclarations.NEONATALBLOODTYPE,
                lookupForProperty: ColumnStringDeclarations.PARENT_BLOOD_TYPE,
                nullValue: default(string));

            // Adds the PT_NEONATAL Neonatal Delivery Type.
            this.AddPropertyForComboBox(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEONATAL,
                propertyName: PropertyStringDeclarations.NEONATALDELIVERYTYPEVALUE,
                lookupType: LookupStringDeclarations.NEONATALDELIVERYTYPE,
                lookupForProperty: ColumnStringDeclarations.DELIVERY_TYPE,
                nullValue: default(string));

            // Adds the PT_NEONATAL Neonatal Fatal Hr.
            this.AddPropertyForComboBox(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEONATAL,
                propertyName: PropertyStringDeclarations.NEONATALFATALHRVALUE,
                lookupType: LookupStringDeclarations.NEONATALFATALHR,
                lookupForProperty: ColumnStringDeclarations.FETAL_HR,
                nullValue: default(string));

            // Adds the PT_NEONATAL Neonatal Weight Unit.
            this.AddPropertyForComboBox(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEONATAL,
                propertyName: PropertyStringDeclarations.WEIGHTUNITVALUE,
                lookupType: LookupStringDeclarations.WEIGHTUNIT,
                lookupForProperty: ColumnStringDeclarations.BIRTHWEIGHT_UNIT,
                nullValue: default(string));
        }

        /// <summary>
        /// Adds the multiple selection property.
        /// </summary>
        private void AddMultipleSelectionProperty()
        {
            // Adds the PT_DELIVERY_PRESENTATION Delivery Presentation.
            this.AddPropertyForMultipleSelection(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_DELIVERY_PRESENTATION,
                propertyName: PropertyStringDeclarations.DELIVERYPRESENTATIONVALUE,
                lookupType: LookupStringDeclarations.DELIVERYPRESENTATION,
                lookupForProperty: ColumnStringDeclarations.ID);

            // Adds the PT_MATERNAL_DISEASE Maternal Disease.
            this.AddPropertyForMultipleSelection(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_MATERNAL_DISEASE,
                propertyName: PropertyStringDeclarations.MATERNALDISEASEVALUE,
                lookupType: LookupStringDeclarations.MATERNALDISEASE,
                lookupForProperty: ColumnStringDeclarations.ID);

            // Adds the PT_DELIVERY_COMP Neonatal Complication.
            this.AddPropertyForMultipleSelection(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_DELIVERY_COMP,
                propertyName: PropertyStringDeclarations.NEONATALCOMPLICATIONVALUE,
                lookupType: LookupStringDeclarations.NEONATALCOMPLICATION,
                lookupForProperty: ColumnStringDeclarations.ID);

            // Adds the PT_NEO_TOCOLYTICS Neotocolytics.
            this.AddPropertyForMultipleSelection(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEO_TOCOLYTICS,
                propertyName: PropertyStringDeclarations.NEOTOCOLYTICSVALUE,
                lookupType: LookupStringDeclarations.NEOTOCOLYTICS,
                lookupForProperty: ColumnStringDeclarations.ID);

            // Adds the PT_NEO_MEMBRANES Neomembranes.
            this.AddPropertyForMultipleSelection(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEO_MEMBRANES,
                propertyName: PropertyStringDeclarations.NEOMEMBRANESVALUE,
                lookupType: LookupStringDeclarations.NEOMEMBRANES,
                lookupForProperty: ColumnStringDeclarations.ID);

            // Adds the PT_NEO_EYECARE Neo Eyecare.
            this.AddPropertyForMultipleSelection(
                tables: this.model.Tables,
                tableName: TableStringDeclarations.PT_NEO_EYECARE,
                propertyName: PropertyStringDeclarations.NEOEYECAREVALUE,
                lookupType: LookupStringDeclarations.NEOEYECARE,
                lookupForProperty: ColumnStringDeclarations.ID);
        }

        /// <summary>
        /// Adds the property for a  combo box.
        /// </summary>
        /// <param name="tables">All the table values.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="lookupType">Type of the lookup.</param>
        /// <param name="lookupForProperty">The lookup for property.</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty, object nullValue)
        {
            // The table and lookup names are upper-cased here and used as keys into this.tables,
            // the model's table properties and Lookups, so those must have been stored under names
            // that match in this form.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            // FirstOrDefault returns null when no table property has this name, and Getter would
            // then be called on null, so RegisterTables must already have added the table.
            IPropertyDefinition propertyDefinition = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            var table = propertyDefinition.Getter(tables) as DynamicModel;

            // The new property reads and writes this.tables directly, so the combo box and the raw
            // column hold one value rather than two copies.
            table.Property(
              name: propertyName,
              getter: () =>
              {
                  // The getter returns the lookup entry whose Value matches the column through
                  // Compare, or null when none matches. A stored gestational age of 18, outside 20
                  // to 40, therefore shows as no selection.
                  return this.model.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault();
              },
              setter: s =>
              {
                  // Picking the blank entry writes its null Value. Clearing the selection writes
                  // nullValue, which is null in every call from AddComboBoxProperty, because
                  // default(decimal?) and default(string) are both null.
                  this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : nullValue;
                  // Change events are raised for both the wrapper property and the raw column
                  // name, so bindings to either one refresh.
                  table.RaisePropertyChangedEvent(propertyName);
                  table.RaisePropertyChangedEvent(lookupForProperty);
              },
              propertyType: typeof(LookupValue));
        }

        /// <summary>
        /// Adds the property for multiple selection.
        /// </summary>
        /// <param name="tables">All the table values.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="lookupType">Type of the lookup.</param>
        /// <param name="lookupForProperty">The lookup for property.</param>
        private void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            // GetValue finds the registered table by its upper-cased name, so this property also
            // needs RegisterTables to have run.
            tables.GetValue<DynamicModel>(tableName).Property(
                name: propertyName,
                getter: () =>
                {
                    string value = this.tables[tableName].Value<object>(lookupForProperty).ToSafeString();

                    if (string.IsNullOrEmpty(value))
                    {
                        // An empty column gives an empty list rather than null, so the bound
                        // control always receives a collection.
                        return new List<LookupValue>();
                    }

                    // Stored IDs are split, trimmed and matched to their lookup entries, and IDs
                    // with no entry are dropped. For example, "3", delimiter, "99" shows only item
                    // 3 when 99 is not in the lookup.
                    return
                       value.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                       .Select(v => v.Trim())
                       .Select(v => this.model.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(v)).FirstOrDefault())
                       .Where(l => l != null).ToArray();
                },
                setter: s =>
                {
                    // The selected entries' Values are joined with the delimiter, skipping null
                    // Values such as the blank entry; a null selection writes an empty string.
                    // This result has no trailing delimiter, unlike the load format, and the Save
                    // methods accept both because they split with RemoveEmptyEntries.
                    this.tables[tableName][lookupForProperty] = s != null ? (s as IEnumerable).Cast<LookupValue>().Select(l => l.Value).Where(v => v != null).Select(v => v.ToString()).Join(StringDeclarations.StringDelimiter) : string.Empty;
                },
                propertyType: typeof(IEnumerable));
        }

        /// <summary>
        /// Cancels the current command.
        /// </summary>
        private void CancelCommand()
        {
            // Tables are checked in a fixed order, and only the first modified one is asked about
            // and rolled back; once one matches, the rest are not checked.
            if (this.IsRowModified(TableStringDeclarations.PT_NEONATAL))
            {
                // Answering No leaves the window open with every edit still in place.
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    // Only this one row is rolled back before closing; the other tables get no
                    // RejectChanges call on this path.
                    this.tables[TableStringDeclarations.PT_NEONATAL].RejectChanges();
                    this.model.Close();
                }
            }
            else if (this.IsRowModified(TableStringDeclarations.PT_DELIVERY_PRESENTATION))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_DELIVERY_PRESENTATION].RejectChanges();
                    this.model.Close();
                }
            }
            else if (this.IsRowModified(TableStringDeclarations.PT_MATERNAL_DISEASE))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_MATERNAL_DISEASE].RejectChanges();
                    this.model.Close();
                }
            }
            else if (this.IsRowModified(TableStringDeclarations.PT_DELIVERY_COMP))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_DELIVERY_COMP].RejectChanges();
                    this.model.Close();
                }
            }
            else if (this.IsRowModified(TableStringDeclarations.PT_NEO_TOCOLYTICS))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_NEO_TOCOLYTICS].RejectChanges();
                    this.model.Close();
                }
            }
            else if (this.IsRowModified(TableStringDeclarations.PT_NEO_MEMBRANES))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_NEO_MEMBRANES].RejectChanges();
                    this.model.Close();
                }
            }
            else if (this.IsRowModified(TableStringDeclarations.PT_NEO_EYECARE))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_NEO_EYECARE].RejectChanges();
                    this.model.Close();
                }
            }
            else
            {
                // Nothing differs from the original values, so the window closes without asking.
                this.model.Close();
            }
        }

        /// <summary>
        /// New Command for Neonatal APGAR.
        /// </summary>
        private void NewApgarCommand()
        {
            // Set the record index
            PatientNeonatalApgar patientNeonatalApgarInfomration = null;
            // A null record asks the factory for a controller for a new reading, whereas
            // EditAPGARCommand passes the selected record; the view model is passed in both cases.
            this.patientNeonatalAPGARController = this.lazyPatientNeonatalAPGARController(this.patientsDetails, patientNeonatalApgarInfomration, model);
            this.patientNeonatalAPGARController.ShowWindow(StringDeclarations.PatientNeonatalApgarTitle + "New", this.parentWindow);

            // The grid is reloaded once the child window's ShowWindow returns, whether or not a
            // reading was saved.
            this.GetNeonatalAPGARInformation();
        }

        /// <summary>
        /// Edit or Open command for Neonatal APGAR.
        /// </summary>
        private void EditAPGARCommand()
        {
            // Each call replaces the field, so only the latest child controller is kept for
            // Dispose to release.
            this.patientNeonatalAPGARController = this.lazyPatientNeonatalAPGARController(this.patientsDetails, model.SelectedNeonatalApgarInformation, model);
            this.patientNeonatalAPGARController.ShowWindow(StringDeclarations.PatientNeonatalApgarTitle + "Open/Edit", this.parentWindow);

            // The reload replaces the grid collection, so the edited record shows the decoded
            // scores of whatever the child window stored.
            this.GetNeonatalAPGARInformation();
        }

        /// <summary>
        /// Determines whether this Edit or Open command can be executed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this Edit or Open command can be executed; otherwise, <c>false</c>.
        /// </returns>
        private bool CanEditAPGARCommand()
        {
            return this.model.SelectedNeonatalApgarInformation != null;
        }

        /// <summary>
        /// Removes the ApGAR info of Neonatal
        /// </summary>
        private void DeleteAPGARCommand()
        {
            // Nothing is deleted unless the user answers Yes.
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information) == CustomDialogResult.Yes)
            {
                // NeonatalApgarRowId is cast to decimal, so the selected record must have a row
                // id; CanDeleteAPGARCommand only checks that a record is selected.
                this.patientInformationService.DeleteNeonatalApgarDetails((decimal)this.model.SelectedNeonatalApgarInformation.NeonatalApgarRowId);

                // Reloading removes the deleted record from the grid.
                this.GetNeonatalAPGARInformation();
            }
        }

        /// <summary>
        /// Determines whether this Delete command can be executed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this Delete command can be executed; otherwise, <c>false</c>.
        /// </returns>
        private bool CanDeleteAPGARCommand()
        {
            return this.model.SelectedNeonatalApgarInformation != null;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">A flag to indicate whether the instance is disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Nothing is released when this is called with disposing set to false.
            if (disposing)
            {
                // The base class is disposed first, then the most recent APGAR child controller;
                // controllers created by earlier New or Edit commands are no longer referenced
                // here.
                base.Dispose(disposing);

                if (this.patientNeonatalAPGARController != null)
                {
                    this.patientNeonatalAPGARController.Dispose();
                }
            }
        }
    }
}
