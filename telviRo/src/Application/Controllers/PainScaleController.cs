/*
 * Drives a pain-scale entry dialog with seven scoring sections, each made of one or more child
 * rows whose PAINSCALE_ID column holds the chosen lookup item. The constructor maps thirty rows (a
 * parent pain-scale row and twenty-nine child rows) into Tables, loads one lookup list per child,
 * computes every section total and then listens for PAINSCALE_ID changes. A change recomputes that
 * section's total from scores fetched through the vital service, marks the row Updated and sets a
 * per-section flag. Save accepts the child rows, closes the model and may write a readable summary
 * into the parent's COMMENTSTRING column; Cancel rolls the child rows back.
 */
namespace telviRo.Application.Controllers
{
    #region using

    using System;
    using System.Collections.Generic;
    using telviRo.Domain;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Framework;
    using Data.Repositories;
    using telviRo.Application.Views.Interfaces;
    using System.Data;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using telviRo.Framework.Dynamic.Models;

    #endregion

    /// <summary>
    /// PainScale ViewModel Controller
    /// </summary>
    public class PainScaleController : BaseController<PainScaleViewModel, IPainScaleView>
    {
        #region Variables

        /// <summary>
        /// Vital service
        /// </summary>
        private IVitalService vitalService;
        private Dictionary<string, ObservableCollection<Object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        private ILookupService lookupService;
        /// <summary>
        /// Rows supplied by the caller, read only by CreateTable. Index 0 is the parent pain-scale
        /// row and indexes 1 to 29 are the child rows in the fixed order CreateTable assigns them,
        /// so the array must hold at least thirty rows or CreateTable throws an index error during
        /// construction.
        /// </summary>
        private TableRow[] painScaleRow;
        /// <summary>
        /// Per-item scores for the Cries section, kept as fields and overwritten on each
        /// OnCriesChanged call that has at least one filled row. The other sections keep their item
        /// scores in locals instead, so only these five values outlive a recalculation.
        /// </summary>
        private decimal? CRYINGSCORE;
        private decimal? REQO2SCORE;
        private decimal? INCVITALSSCORE;
        private decimal? EXPRESSIONSCORE;
        private decimal? SLEEPLESSSCORE;
        #endregion

        /// <summary>
        /// One flag per section. A flag turns true when any row of its section is edited through a
        /// listener, or when SaveCommand finds that section's row changed or filled.
        /// GetPainScaleComment writes a section's line only when its flag is true and at least one
        /// of its rows holds a value.
        /// </summary>
        bool isenableCriesComment = false;
        bool isenablePAINWBComment = false;
        bool isenableFLACCComment = false;
        bool isenablePAINWB2Comment = false;
        bool isenablePIPPComment = false;
        bool isenableNVPSComment = false;
        bool isenableNPASSComment = false;
        #region Constructor

        /// <summary>
        /// Model must be assigned before AttachModel runs, since AttachModel writes visibility
        /// flags and totals onto it; the services must be set first too, because AttachModel calls
        /// both of them straight away.
        /// </summary>
        public PainScaleController(PainScaleViewModel model, IVitalService vitalService, ILookupService lookupService, telviRo.Data.Repositories.TableRow[] painScaleRow)
        {
            Model = model;
            this.painScaleRow = painScaleRow;
            this.vitalService = vitalService;
            this.lookupService = lookupService;
            // All setup happens here in the constructor, so a failing service call or a short
            // painScaleRow array surfaces as an exception from construction.
            AttachModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters: visibility comes first, then CreateTable fills Tables and Model.Tables,
        /// which everything after it reads. The lookups are loaded before PerformSpecificAction
        /// adds the combo-box properties that name the same lookup keys. Totals are computed from
        /// the stored values before any listener exists, so the first pass neither marks rows
        /// Updated nor sets comment flags.
        /// </summary>
        internal void AttachModel()
        {
            // Queries the facility settings once and switches on the sections they list; sections
            // not listed keep their visibility flags untouched.
            SetPainScaleVisibility();
            // Must precede every Tables[...] access below; before this call the child-row keys are
            // not present in Tables.
            CreateTable();
            // Each child row gets the lookup list for its own item, wrapped in an
            // ObservableCollection. GetDisplayValue later searches these lists by the string form
            // of PAINSCALE_ID to turn a stored id back into display text for the saved comment.
            Lookups[LookupStringDeclarations.PSCRYING] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSCRYING));
            Lookups[LookupStringDeclarations.PSREQO2] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSREQO2));
            Lookups[LookupStringDeclarations.PSINCVITALS] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSINCVITALS));
            Lookups[LookupStringDeclarations.PSEXPRESSIONS] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSEXPRESSIONS));
            Lookups[LookupStringDeclarations.PSSLEEPLESS] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSSLEEPLESS));
            Lookups[LookupStringDeclarations.PSPAINWONGBAKER] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSPAINWONGBAKER));
            Lookups[LookupStringDeclarations.PSFACEFLACC] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSFACEFLACC));
            Lookups[LookupStringDeclarations.PSCONSOLABILITY] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSCONSOLABILITY));
            Lookups[LookupStringDeclarations.PSLEGS] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSLEGS));
            Lookups[LookupStringDeclarations.PSACTIVITY] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSACTIVITY));
            Lookups[LookupStringDeclarations.PSCRYFLACC] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSCRYFLACC));
            Lookups[LookupStringDeclarations.PSPAINWONGBAKER2] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSPAINWONGBAKER2));

            // Lists for the PIPP section's items; the gestational-age list for the same section is
            // loaded with the NPASS group further down, which has no effect on behaviour because
            // each list is stored under its own key.
            Lookups[LookupStringDeclarations.PSBEHVSTATE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSBEHVSTATE));
            Lookups[LookupStringDeclarations.PSHEARTRATEM] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSHEARTRATEM));
            Lookups[LookupStringDeclarations.PSOXYGENSAT] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSOXYGENSAT));
            Lookups[LookupStringDeclarations.PSBROWBULGE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSBROWBULGE));
            Lookups[LookupStringDeclarations.PSEYESQUEEZE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSEYESQUEEZE));
            Lookups[LookupStringDeclarations.PSNASOLABIAL] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSNASOLABIAL));

            Lookups[LookupStringDeclarations.PSFACEADULT] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSFACEADULT));
            Lookups[LookupStringDeclarations.PSACTMOVE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSACTMOVE));
            Lookups[LookupStringDeclarations.PSGUARDING] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSGUARDING));
            Lookups[LookupStringDeclarations.PSPHYSIOLOGY] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSPHYSIOLOGY));
            Lookups[LookupStringDeclarations.PSRESPIRATORY] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSRESPIRATORY));

            Lookups[LookupStringDeclarations.PSGESTAGE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSGESTAGE));
            Lookups[LookupStringDeclarations.PSCRYINGIRRT] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSCRYINGIRRT));
            Lookups[LookupStringDeclarations.PSBEHAVIORSTATE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSBEHAVIORSTATE));
            Lookups[LookupStringDeclarations.PSVITALSIGNS] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSVITALSIGNS));
            Lookups[LookupStringDeclarations.PSFACIALEXPR] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSFACIALEXPR));
            Lookups[LookupStringDeclarations.PSEXTREMITIESTONE] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PSEXTREMITIESTONE));


            // Builds the combo-box properties over Model.Tables; it runs after CreateTable so the
            // table entries it refers to already exist.
            PerformSpecificAction();
            // Initial totals for all seven sections. Each call sets its total to null when every
            // row of the section is empty and otherwise sums the item scores, so a record opened
            // with saved values shows its totals at once.
            OnCriesChanged();
            OnFLACCChanged();
            OnNVPSChanged();
            OnPIPPChanged();
            OnWongBakerChanged();
            OnWongBaker2Changed();
            OnNPASSChanged();
            // From here on a change to PAINSCALE_ID on a child row calls its handler. Each handler
            // recomputes its section total, marks that row Updated and sets the section's comment
            // flag. Twenty-nine rows get a listener, matching the twenty-nine child rows created
            // by CreateTable.
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_CRYING], OnCriesCRYChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_REQO2], OnCriesREQChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS], OnCriesINCChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION], OnCriesEXPChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS], OnCriesSLEEPChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER], OnWongBakerFacesChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC], OnFLACCFaceChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_LEGS], OnFLACCLegsChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY], OnFLACCActivityChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC], OnFLACCCryFChanged, ColumnStringDeclarations.PAINSCALE_ID);

            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY], OnFLACCConsChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2], OnWongBaker2FaceChanged, ColumnStringDeclarations.PAINSCALE_ID);

            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE], OnPIPPGestChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE], OnPIPPBehvChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM], OnPIPPHeartChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT], OnPIPPOxyChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE], OnPIPPBrowChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE], OnPIPPEyeChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL], OnPIPPNasoChanged, ColumnStringDeclarations.PAINSCALE_ID);

            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT], OnNVPSFaceAChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE], OnNVPSActMChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING], OnNVPSGuarChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY], OnNVPSPhyChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY], OnNVPSRespChanged, ColumnStringDeclarations.PAINSCALE_ID);

            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT], OnNPASSCRYINGIRRTChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE], OnNPASSBEHAVIORSChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS], OnNPASSVITALSIGNSChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR], OnNPASSFACIALEXPRChanged, ColumnStringDeclarations.PAINSCALE_ID);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE], OnNPASSEXTREMITIETONEChanged, ColumnStringDeclarations.PAINSCALE_ID);
        }

        /// <summary>
        /// Create ViewModels
        /// </summary>
        protected override void CreateViewModels()
        {
            // Registers one view model under the key "PainScaleViewModel"; nothing else in this
            // controller reads ViewModels.
            ViewModels = new Dictionary<string, BaseViewModel>
            {
                { "PainScaleViewModel", new BasicVitalsViewModel() }

            };
        }

        /// <summary>
        /// Performs the Specific Action
        /// </summary>
        protected override void PerformSpecificAction()
        {
            // One call per child row, twenty-nine in total, each naming the row's table key, the
            // property to expose, the lookup list to draw items from and the PAINSCALE_ID column
            // that stores the selection. The lookup keys here match those loaded in AttachModel.
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_CRYING, PropertyStringDeclarations.PSCRYINGVALUE, LookupStringDeclarations.PSCRYING, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_REQO2, PropertyStringDeclarations.PSRSQO2VALUE, LookupStringDeclarations.PSREQO2, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_INCVITALS, PropertyStringDeclarations.PSCINCVITALSVALUE, LookupStringDeclarations.PSINCVITALS, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_EXPRESSION, PropertyStringDeclarations.PSEXPRESVALUE, LookupStringDeclarations.PSEXPRESSIONS, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_SLEEPLESS, PropertyStringDeclarations.PSSLEEPLVALUE, LookupStringDeclarations.PSSLEEPLESS, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER, PropertyStringDeclarations.PSPAINWBVALUE, LookupStringDeclarations.PSPAINWONGBAKER, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_FACEFLACC, PropertyStringDeclarations.PSFACEFLACCVALUE, LookupStringDeclarations.PSFACEFLACC, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_LEGS, PropertyStringDeclarations.PSLEGSVALUE, LookupStringDeclarations.PSLEGS, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_ACTIVITY, PropertyStringDeclarations.PSACTIVITYVALUE, LookupStringDeclarations.PSACTIVITY, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_CRYFLACC, PropertyStringDeclarations.PSCRYFLACCVALUE, LookupStringDeclarations.PSCRYFLACC, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY, PropertyStringDeclarations.PSCONSOLABILITYVALUE, LookupStringDeclarations.PSCONSOLABILITY, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2, PropertyStringDeclarations.PSPAINWB2VALUE, LookupStringDeclarations.PSPAINWONGBAKER2, ColumnStringDeclarations.PAINSCALE_ID);

            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_GESTAGE, PropertyStringDeclarations.PSGESTAGEVALUE, LookupStringDeclarations.PSGESTAGE, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_BEHVSTATE, PropertyStringDeclarations.PSBEHVSTATEVALUE, LookupStringDeclarations.PSBEHVSTATE, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_HEARTRATEM, PropertyStringDeclarations.PSHEARTRATEMVALUE, LookupStringDeclarations.PSHEARTRATEM, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_OXYGENSAT, PropertyStringDeclarations.PSOXYGENSATVALUE, LookupStringDeclarations.PSOXYGENSAT, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_BROWBULGE, PropertyStringDeclarations.PSBROWBULGEVALUE, LookupStringDeclarations.PSBROWBULGE, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE, PropertyStringDeclarations.PSEYESQUEEZEVALUE, LookupStringDeclarations.PSEYESQUEEZE, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_NASOLABIAL, PropertyStringDeclarations.PSNASOLABIALVALUE, LookupStringDeclarations.PSNASOLABIAL, ColumnStringDeclarations.PAINSCALE_ID);

            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_FACEADULT, PropertyStringDeclarations.PSFACEADULTVALUE, LookupStringDeclarations.PSFACEADULT, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_ACTMOVE, PropertyStringDeclarations.PSACTMOVEVALUE, LookupStringDeclarations.PSACTMOVE, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_GUARDING, PropertyStringDeclarations.PSGUARDINGVALUE, LookupStringDeclarations.PSGUARDING, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY, PropertyStringDeclarations.PSPHYSIOLOGYVALUE, LookupStringDeclarations.PSPHYSIOLOGY, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_RESPIRATORY, PropertyStringDeclarations.PSRESPIRATORYVALUE, LookupStringDeclarations.PSRESPIRATORY, ColumnStringDeclarations.PAINSCALE_ID);

            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT, PropertyStringDeclarations.PSCRYINGIRRTVALUE, LookupStringDeclarations.PSCRYINGIRRT, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE, PropertyStringDeclarations.PSBEHAVIORSTATEVALUE, LookupStringDeclarations.PSBEHAVIORSTATE, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_VITALSIGNS, PropertyStringDeclarations.PSVITALSIGNSVALUE, LookupStringDeclarations.PSVITALSIGNS, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_FACIALEXPR, PropertyStringDeclarations.PSFACIALEXPRVALUE, LookupStringDeclarations.PSFACIALEXPR, ColumnStringDeclarations.PAINSCALE_ID);
            AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE, PropertyStringDeclarations.PSEXTREMITIESTONEVALUE, LookupStringDeclarations.PSEXTREMITIESTONE, ColumnStringDeclarations.PAINSCALE_ID);

        }

        /// <summary>
        /// Every listener follows the same three steps: recompute the section total, mark the
        /// edited row Updated so SaveCommand treats it as changed, then enable the section's line
        /// in the saved comment.
        /// </summary>
        private void OnCriesCRYChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The total is recomputed from all five Cries rows, not just this one, so clearing the
            // last filled row brings the total back to null.
            OnCriesChanged();
            // Marking the row Updated makes SaveCommand's first test on this row true, and the row
            // is then accepted and the parent marked Updated.
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYING].RowState = TableRowState.Updated;
            // Once set, this flag stays true until the controller is discarded; Cancel does not
            // clear it.
            isenableCriesComment = true;
        }

        /// <summary>
        /// Same pattern as the crying handler, for the oxygen-requirement row of the Cries section.
        /// </summary>
        private void OnCriesREQChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnCriesChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_REQO2].RowState = TableRowState.Updated;
            isenableCriesComment = true;
        }

        /// <summary>
        /// Same pattern, for the increased-vital-signs row of the Cries section.
        /// </summary>
        private void OnCriesINCChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnCriesChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS].RowState = TableRowState.Updated;
            isenableCriesComment = true;
        }

        /// <summary>
        /// Same pattern, for the expression row of the Cries section.
        /// </summary>
        private void OnCriesEXPChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnCriesChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION].RowState = TableRowState.Updated;
            isenableCriesComment = true;
        }

        /// <summary>
        /// Same pattern, for the sleepless row of the Cries section.
        /// </summary>
        private void OnCriesSLEEPChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnCriesChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS].RowState = TableRowState.Updated;
            isenableCriesComment = true;
        }

        /// <summary>
        /// Computes the Cries total from its five rows. When all five are empty the total is null,
        /// so the view can show no score instead of zero. Otherwise an empty row counts as 0 and a
        /// filled row counts as the numeric score the vital service returns for its id. Example:
        /// crying id scoring 2, oxygen id scoring 1, the other three empty gives 2 + 1 + 0 + 0 + 0
        /// = 3.
        /// </summary>
        private void OnCriesChanged()
        {

            // Empty is tested through ToSafeString, so a null value and an empty string both count
            // as not chosen.
            if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                // Leaves the five score fields holding whatever the last non-empty calculation
                // stored.
                Model.TotalCriesScore = null;
            }
            else
            {
                // The service is only called for filled rows; an empty row gets 0 without a call.
                CRYINGSCORE = Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                REQO2SCORE = Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                INCVITALSSCORE = Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                EXPRESSIONSCORE = Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                SLEEPLESSSCORE = Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;

                // CalCulateScore's last two parameters default to 0, so a five-item section adds
                // nothing for them.
                Model.TotalCriesScore = CalCulateScore(CRYINGSCORE, REQO2SCORE, INCVITALSSCORE, EXPRESSIONSCORE, SLEEPLESSSCORE);
            }
        }

        /// <summary>
        /// Listener for the single row of the first Wong-Baker section.
        /// </summary>
        private void OnWongBakerFacesChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnWongBakerChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER].RowState = TableRowState.Updated;
            isenablePAINWBComment = true;
        }

        /// <summary>
        /// The first Wong-Baker section has one row, so its total is simply that row's score, or
        /// null when no item is chosen.
        /// </summary>
        private void OnWongBakerChanged()
        {
            // An empty row yields null rather than 0, matching the all-empty rule of the multi-row
            // sections.
            if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                Model.TotalWBFaceScore = null;
            }
            else
            {
                // Inside this branch the row is known to be filled, so the test repeats the outer
                // one and always takes the GetScaleScore branch.
                decimal? t1 = Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                // With one argument, CalCulateScore adds six default zeros, so the total equals
                // the row's score. Example: score 4 gives 4 + 0 + 0 + 0 + 0 + 0 + 0 = 4.
                Model.TotalWBFaceScore = CalCulateScore(t1);
            }
        }

        /// <summary>
        /// Listener for the face row of the FLACC section; the four that follow differ only in the
        /// row they mark.
        /// </summary>
        private void OnFLACCFaceChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnFLACCChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC].RowState = TableRowState.Updated;
            isenableFLACCComment = true;
        }

        /// <summary>
        /// Same pattern, for the legs row of the FLACC section.
        /// </summary>
        private void OnFLACCLegsChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnFLACCChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_LEGS].RowState = TableRowState.Updated;
            isenableFLACCComment = true;
        }

        /// <summary>
        /// Same pattern, for the activity row of the FLACC section.
        /// </summary>
        private void OnFLACCActivityChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnFLACCChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY].RowState = TableRowState.Updated;
            isenableFLACCComment = true;
        }

        /// <summary>
        /// Same pattern, for the cry row of the FLACC section.
        /// </summary>
        private void OnFLACCCryFChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnFLACCChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC].RowState = TableRowState.Updated;
            isenableFLACCComment = true;
        }

        /// <summary>
        /// Same pattern, for the consolability row of the FLACC section.
        /// </summary>
        private void OnFLACCConsChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnFLACCChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY].RowState = TableRowState.Updated;
            isenableFLACCComment = true;
        }
        /// <summary>
        /// Same rules as OnCriesChanged over the five FLACC rows: null when all are empty, else
        /// filled rows score through the vital service and empty rows count 0. Example: face 1,
        /// legs 2, activity 0, cry empty, consolability 1 gives 1 + 2 + 0 + 0 + 1 = 4.
        /// </summary>
        private void OnFLACCChanged()
        {

            // All five must be empty for a null total; a single filled row is enough to produce a
            // number.
            if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                Model.TotalFLACCScore = null;
            }
            else
            {
                decimal? t1 = Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                decimal? t2 = Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t3 = Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t4 = Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t5 = Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                // Five scores go in; the last two parameters of CalCulateScore stay at 0.
                Model.TotalFLACCScore = CalCulateScore(t1, t2, t3, t4, t5);
            }
        }

        /// <summary>
        /// Listener for the single row of the second Wong-Baker section.
        /// </summary>
        private void OnWongBaker2FaceChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnWongBaker2Changed();
            Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2].RowState = TableRowState.Updated;
            isenablePAINWB2Comment = true;
        }

        /// <summary>
        /// Same logic as OnWongBakerChanged, applied to the second Wong-Baker row and writing
        /// TotalWBFace2Score.
        /// </summary>
        private void OnWongBaker2Changed()
        {
            if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                Model.TotalWBFace2Score = null;
            }
            else
            {
                decimal? t1 = Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                // The total is the one row's score plus six default zeros.
                Model.TotalWBFace2Score = CalCulateScore(t1);
            }
        }

        /// <summary>
        /// Listener for the gestational-age row of the PIPP section; the six PIPP listeners after
        /// it share this pattern.
        /// </summary>
        private void OnPIPPGestChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// Same pattern, for the behavioural-state row of the PIPP section.
        /// </summary>
        private void OnPIPPBehvChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// Same pattern, for the maximum-heart-rate row of the PIPP section.
        /// </summary>
        private void OnPIPPHeartChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// Same pattern, for the minimum-oxygen-saturation row of the PIPP section.
        /// </summary>
        private void OnPIPPOxyChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// Same pattern, for the brow-bulge row of the PIPP section.
        /// </summary>
        private void OnPIPPBrowChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// Same pattern, for the eye-squeeze row of the PIPP section.
        /// </summary>
        private void OnPIPPEyeChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// Same pattern, for the nasolabial row of the PIPP section.
        /// </summary>
        private void OnPIPPNasoChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnPIPPChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL].RowState = TableRowState.Updated;
            isenablePIPPComment = true;
        }

        /// <summary>
        /// The PIPP section is the only one with seven rows, which uses every parameter of
        /// CalCulateScore. Null when all seven are empty; otherwise each filled row's service score
        /// is summed with 0 for empty rows. Example: scores 1, 0, 2, empty, 1, 1, empty give 1 + 0
        /// + 2 + 0 + 1 + 1 + 0 = 5.
        /// </summary>
        private void OnPIPPChanged()
        {

            // Seven emptiness tests joined with AND; one filled row switches to the summing
            // branch.
            if (Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                Model.TotalPIPPScore = null;
            }
            else
            {
                decimal? t1 = Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                decimal? t2 = Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t3 = Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t4 = Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t5 = Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t6 = Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t7 = Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                // All seven arguments are passed, so no parameter falls back to its default.
                Model.TotalPIPPScore = CalCulateScore(t1, t2, t3, t4, t5, t6, t7);
            }
        }

        /// <summary>
        /// Listener for the face row of the NVPS section; the four NVPS listeners after it share
        /// this pattern.
        /// </summary>
        private void OnNVPSFaceAChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNVPSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT].RowState = TableRowState.Updated;
            isenableNVPSComment = true;
        }

        /// <summary>
        /// Same pattern, for the activity row of the NVPS section.
        /// </summary>
        private void OnNVPSActMChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNVPSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE].RowState = TableRowState.Updated;
            isenableNVPSComment = true;
        }

        /// <summary>
        /// Same pattern, for the guarding row of the NVPS section.
        /// </summary>
        private void OnNVPSGuarChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNVPSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING].RowState = TableRowState.Updated;
            isenableNVPSComment = true;
        }

        /// <summary>
        /// Same pattern, for the physiology row of the NVPS section.
        /// </summary>
        private void OnNVPSPhyChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNVPSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY].RowState = TableRowState.Updated;
            isenableNVPSComment = true;
        }

        /// <summary>
        /// Same pattern, for the respiratory row of the NVPS section.
        /// </summary>
        private void OnNVPSRespChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNVPSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY].RowState = TableRowState.Updated;
            isenableNVPSComment = true;
        }

        /// <summary>
        /// Same rules as the other five-row sections, over the NVPS rows: null when all five are
        /// empty, otherwise the sum of service scores with empty rows counted as 0.
        /// </summary>
        private void OnNVPSChanged()
        {
            if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                Model.TotalNVPSScore = null;
            }
            else
            {
                decimal? t1 = Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                decimal? t2 = Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t3 = Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t4 = Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t5 = Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                // Example: scores 2, 1, empty, 0, 1 give 2 + 1 + 0 + 0 + 1 = 4.
                Model.TotalNVPSScore = CalCulateScore(t1, t2, t3, t4, t5);
            }
        }

        /// <summary>
        /// Listener for the crying/irritability row of the NPASS section; the four NPASS listeners
        /// after it share this pattern.
        /// </summary>
        private void OnNPASSCRYINGIRRTChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNPASSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT].RowState = TableRowState.Updated;
            isenableNPASSComment = true;
        }

        /// <summary>
        /// Same pattern, for the behaviour-state row of the NPASS section.
        /// </summary>
        private void OnNPASSBEHAVIORSChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNPASSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE].RowState = TableRowState.Updated;
            isenableNPASSComment = true;
        }

        /// <summary>
        /// Same pattern, for the vital-signs row of the NPASS section.
        /// </summary>
        private void OnNPASSVITALSIGNSChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNPASSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS].RowState = TableRowState.Updated;
            isenableNPASSComment = true;
        }

        /// <summary>
        /// Same pattern, for the facial-expression row of the NPASS section.
        /// </summary>
        private void OnNPASSFACIALEXPRChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNPASSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR].RowState = TableRowState.Updated;
            isenableNPASSComment = true;
        }

        /// <summary>
        /// Same pattern, for the extremities-tone row of the NPASS section.
        /// </summary>
        private void OnNPASSEXTREMITIETONEChanged(object source, System.ComponentModel.PropertyChangedEventArgs args)
        {
            OnNPASSChanged();
            Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE].RowState = TableRowState.Updated;
            isenableNPASSComment = true;
        }


        /// <summary>
        /// Same rules as the other five-row sections, over the NPASS rows. Scores come from the
        /// vital service per id, so a negative value from the service would lower the total; the
        /// sum is taken as returned, with no clamping.
        /// </summary>
        private void OnNPASSChanged()
        {

            if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == ""
            && Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() == "")
            {
                Model.TotalNPASSScore = null;
            }
            else
            {
                decimal? t1 = Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                    : 0;
                decimal? t2 = Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t3 = Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t4 = Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;
                decimal? t5 = Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "" ?
                                    GetScaleScore(Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PAINSCALE_ID].SafeConvert<decimal>())
                                    : 0;

                // Example: scores 1, empty, 2, 1, empty give 1 + 0 + 2 + 1 + 0 = 4.
                Model.TotalNPASSScore = CalCulateScore(t1, t2, t3, t4, t5);
            }
        }


        /// <summary>
        /// Sums up to seven nullable scores; parameters left out default to 0, so one routine
        /// serves the one-, five- and seven-row sections.
        /// </summary>
        private decimal? CalCulateScore(decimal? t1, decimal? t2 = 0, decimal? t3 = 0, decimal? t4 = 0, decimal? t5 = 0, decimal? t6 = 0, decimal? t7 = 0)
        {
            // Lifted nullable addition: if any argument were null the whole sum would be null. The
            // callers here pass either a GetScaleScore result or 0, so in this file the result is
            // a number.
            return t1 + t2 + t3 + t4 + t5 + t6 + t7;
        }

        /// <summary>
        /// Turns a stored lookup id into its numeric score by asking the vital service, one call
        /// per filled row on each recalculation.
        /// </summary>
        private decimal? GetScaleScore(decimal Id)
        {
            // The result is indexed by column name, so it must expose a FIELDNUMERIC column for
            // this id.
            var j = vitalService.GetPainScaleScore(Id);
            // SafeConvert<decimal> turns the FIELDNUMERIC value into a decimal, which is then
            // widened to decimal? for the caller.
            return j["FIELDNUMERIC"].SafeConvert<decimal>();
        }

        #region SAve Cancel Commands

        /// <summary>
        /// Walks the twenty-nine child rows in the same order as CreateTable. A row that is marked
        /// changed, or that holds a chosen id, has its changes accepted, marks the parent row
        /// Updated and sets its section's comment flag. Both branches of each if/else-if do the
        /// same three things, so the effective test is "changed or filled". The model is then
        /// closed and, if the parent row ended up Updated, the summary comment is written and
        /// accepted on it.
        /// </summary>
        private void SaveCommand()
        {
            // The Tracer is disposed when the block ends, so it brackets the whole save, comment
            // writing included.
            using (new Tracer("PainScaleController-SaveCommand"))
            {

                // Rows marked Updated by a listener pass this first test even if the user cleared
                // them, so a cleared row still flags the parent for a new comment.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYING].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYING].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    // A row that was never edited but already holds a value is accepted too, so
                    // every filled section also appears in the rewritten comment, not only the
                    // sections touched in this session.
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYING].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_REQO2].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_REQO2].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_REQO2].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableCriesComment = true;
                }

                // The single Wong-Baker row follows the same changed-or-filled rule and sets the
                // first Wong-Baker comment flag.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePAINWBComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePAINWBComment = true;
                }

                // FLACC rows start here; each of the five sets the FLACC comment flag.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }


                if (Tables[TableStringDeclarations.PR_PAINSCALE_LEGS].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_LEGS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_LEGS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableFLACCComment = true;
                }

                // The second Wong-Baker row has its own flag, separate from the first Wong-Baker
                // section.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePAINWB2Comment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePAINWB2Comment = true;
                }

                // The seven PIPP rows follow, each setting the PIPP comment flag.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenablePIPPComment = true;
                }
                // The five NVPS rows follow, each setting the NVPS comment flag.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }
                if (Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNVPSComment = true;
                }

                // The five NPASS rows follow, each setting the NPASS comment flag.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }

                if (Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE].RowState != TableRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }
                else if (Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE].AcceptChanges();
                    Tables[TableStringDeclarations.PR_PAINSCALE].RowState = TableRowState.Updated;
                    isenableNPASSComment = true;
                }



                // The model is closed before the comment is built; the comment is written into the
                // parent row afterwards, still inside this call.
                Model.Close();

                // When no child row was changed or filled, the parent is left as it was and its
                // existing COMMENTSTRING is not rewritten.
                if (Tables[TableStringDeclarations.PR_PAINSCALE].RowState == TableRowState.Updated)
                {
                    // GetPainScaleComment reads the child rows and the comment flags set above, so
                    // it must run after the loop. When no section qualifies it returns an empty
                    // string, which then replaces the column's value.
                    Tables[TableStringDeclarations.PR_PAINSCALE]["COMMENTSTRING"] = GetPainScaleComment();
                    // Accepts the new comment on the parent row after it is written.
                    Tables[TableStringDeclarations.PR_PAINSCALE].AcceptChanges();
                }
            }

        }

        /// <summary>
        /// Rolls back all twenty-nine child rows and closes the model. The parent row is not rolled
        /// back, the section totals on the model are not recomputed here, and the comment flags
        /// keep their values.
        /// </summary>
        private void CancelCommand()
        {
            using (new Tracer("PainScaleController-CancelCommand"))
            {
                // Order among these calls does not matter; each row is rolled back on its own.
                Tables[TableStringDeclarations.PR_PAINSCALE_CRYING].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_REQO2].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_LEGS].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2].RejectChanges();

                Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL].RejectChanges();

                Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY].RejectChanges();

                Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR].RejectChanges();
                Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE].RejectChanges();
                // Closed only after every row has been rolled back.
                Model.Close();
            }
        }

        #endregion

        /// <summary>
        /// Turns on the dialog sections the facility lists. Each row's PAINSCALE value, as a
        /// string, picks one visibility flag: "1" Cries, "2" first Wong-Baker, "3" FLACC, "4" PIPP,
        /// "5" NVPS, "6" second Wong-Baker, "7" NPASS. Other values are ignored. Flags are only
        /// ever set to true here, so several rows enable several sections, a repeated value is
        /// harmless and an empty result leaves every flag as the model had it.
        /// </summary>
        private void SetPainScaleVisibility()
        {
            // The query is named "CMDFAC_PAIN" and takes an empty parameter set; its rows must
            // carry a PAINSCALE column.
            DataTable dt = vitalService.GetDataTable("CMDFAC_PAIN", new Dictionary<string, object>());
            foreach (DataRow dr in dt.Rows)
            {
                // ToSafeString lets a null PAINSCALE fall through the switch without matching any
                // case.
                switch (dr["PAINSCALE"].ToSafeString())
                {
                    case "1":
                        Model.IsVisibleCries = true;
                        break;
                    case "2":
                        Model.IsVisibleWongBaker1 = true;
                        break;
                    case "3":
                        Model.IsVisibleFLACC = true;
                        break;
                    case "4":
                        Model.IsVisiblePIPP = true;
                        break;
                    case "5":
                        Model.IsVisibleNVPS = true;
                        break;
                    case "6":
                        Model.IsVisibleWongBaker2 = true;
                        break;
                    case "7":
                        Model.IsVisibleNPASS = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Wraps a value in a prefix and suffix, or drops it entirely. Example: a value of
        /// "Moderate" with "Crying - " and "; " gives "Crying - Moderate; ", while a null or empty
        /// value gives an empty string, so a missing item leaves no label behind in the comment.
        /// </summary>
        private string GetComment(object tableColumn, string preString, string postString)
        {
            // The value is taken as an object and converted first, so non-string inputs are
            // handled the same way.
            string tableColumnvalue = tableColumn.ToSafeString();
            // Only null or empty counts as missing; a string of spaces is still wrapped.
            if (!string.IsNullOrEmpty(tableColumnvalue))
                return string.Concat(preString, tableColumnvalue, postString);
            return string.Empty;
        }
        /// <summary>
        /// Maps a stored id string back to the display text of its lookup item. It returns empty
        /// when the id is empty, when no list is loaded under that key, or when no item's Value
        /// matches; the lookup keys are passed as string literals by GetPainScaleComment.
        /// </summary>
        private string GetDisplayValue(string lookUpTableName, string value)
        {
            // Checking ContainsKey first keeps an unloaded key from throwing on the indexer.
            if (!string.IsNullOrEmpty(value) && Lookups.ContainsKey(lookUpTableName))
            {
                // Items are cast to LookupValue and matched by comparing the string form of their
                // Value with the id, so an id of "3" matches an item whose Value converts to "3";
                // the first match wins if several share a value.
                var ld = Lookups[lookUpTableName].FirstOrDefault(l => (l as LookupValue).Value.ToSafeString() == value) as LookupValue;
                // No match gives an empty string, which GetComment then drops from the comment.
                if (ld == null)
                    return string.Empty;
                return ld.Display;
            }
            return string.Empty;
        }
        /// <summary>
        /// Builds the text saved in COMMENTSTRING: one line per section whose flag is set and that
        /// has at least one chosen row. Each line is a section heading followed by "Label -
        /// Display; " for each chosen item, ending with a newline. When at least one line was
        /// written, the whole text gets the prefix "Pain Scale :"; otherwise the result is empty.
        /// </summary>
        private string GetPainScaleComment()
        {
            // Sections are appended in a fixed order: Cries, first Wong-Baker, FLACC, second
            // Wong-Baker, PIPP, NVPS, NPASS.
            StringBuilder sb = new StringBuilder();

            // The flag alone is not enough: a section whose rows were all cleared writes no line
            // even if it was edited.
            if (isenableCriesComment == true)
            {
                // At least one of the five Cries rows must hold a value; the empty ones then
                // simply drop out of the line.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")

                {
                    // Example: with crying displaying "A" and only sleepless also filled with "B",
                    // the line reads "Cries Score Values are: Crying - A; Sleepless - B; ". An id
                    // with no matching lookup item also drops out, because GetDisplayValue returns
                    // empty.
                    sb.Append("Cries Score Values are: " +
                        GetComment(GetDisplayValue("PSCRYING", Tables[TableStringDeclarations.PR_PAINSCALE_CRYING]["PAINSCALE_ID"].ToSafeString()), "Crying - ", "; ") +
                        GetComment(GetDisplayValue("PSREQO2", Tables[TableStringDeclarations.PR_PAINSCALE_REQO2]["PAINSCALE_ID"].ToSafeString()), "Req. O2 for 95% SaO2 - ", "; ") +
                        GetComment(GetDisplayValue("PSINCVITALS", Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS]["PAINSCALE_ID"].ToSafeString()), "Increased vital signs - ", "; ") +
                        GetComment(GetDisplayValue("PSEXPRESSIONS", Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION]["PAINSCALE_ID"].ToSafeString()), "Expression - ", "; ") +
                        GetComment(GetDisplayValue("PSSLEEPLESS", Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS]["PAINSCALE_ID"].ToSafeString()), "Sleepless - ", "; "));
                    // Each section line ends with a newline, so the saved comment has one section
                    // per line.
                    sb.Append("\n");
                }
            }
            // The one-row Wong-Baker section combines its flag and its emptiness test in a single
            // condition.
            if (isenablePAINWBComment == true && Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
            {
                sb.Append("Wong-Baker FACES Score values are : " +
                  GetComment(GetDisplayValue("PSPAINWONGBAKER", Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER]["PAINSCALE_ID"].ToSafeString()), "Pain - ", "; "));
                sb.Append("\n");
            }
            // FLACC line, built like the Cries line from five rows with their own labels and
            // lookup keys.
            if (isenableFLACCComment == true)
            {
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                    || Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    sb.Append("FLACC Score values are : " +
                      GetComment(GetDisplayValue("PSFACEFLACC", Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC]["PAINSCALE_ID"].ToSafeString()), "Face - ", "; ") +
                      GetComment(GetDisplayValue("PSLEGS", Tables[TableStringDeclarations.PR_PAINSCALE_LEGS]["PAINSCALE_ID"].ToSafeString()), "Legs - ", "; ") +
                      GetComment(GetDisplayValue("PSACTIVITY", Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY]["PAINSCALE_ID"].ToSafeString()), "Activity - ", "; ") +
                      GetComment(GetDisplayValue("PSCRYFLACC", Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC]["PAINSCALE_ID"].ToSafeString()), "Cry - ", "; ") +
                      GetComment(GetDisplayValue("PSCONSOLABILITY", Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY]["PAINSCALE_ID"].ToSafeString()), "Consolability - ", "; "));
                    sb.Append("\n");
                }
            }
            // The second Wong-Baker section has a heading of its own so it stays distinct from the
            // first in the saved text.
            if (isenablePAINWB2Comment == true && Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
            {
                sb.Append("Wong-Baker FACES(0-10) Score values are : " +
                  GetComment(GetDisplayValue("PSPAINWONGBAKER2", Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2]["PAINSCALE_ID"].ToSafeString()), "Pain - ", "; "));
                sb.Append("\n");
            }
            // PIPP line, the only one built from seven rows.
            if (isenablePIPPComment == true)
            {
                if (Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                  || Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                  || Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                  || Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                  || Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                  || Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                  || Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    sb.Append("PIPP Score values are : " +
                      GetComment(GetDisplayValue("PSGESTAGE", Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE]["PAINSCALE_ID"].ToSafeString()), "Gestational Age - ", "; ") +
                      GetComment(GetDisplayValue("PSBEHVSTATE", Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE]["PAINSCALE_ID"].ToSafeString()), "Behavioral State - ", "; ") +
                      GetComment(GetDisplayValue("PSHEARTRATEM", Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM]["PAINSCALE_ID"].ToSafeString()), "Heart Rate Maximum - ", "; ") +
                      GetComment(GetDisplayValue("PSOXYGENSAT", Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT]["PAINSCALE_ID"].ToSafeString()), "Oxygen Saturation Minimum - ", "; ") +
                      GetComment(GetDisplayValue("PSBROWBULGE", Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE]["PAINSCALE_ID"].ToSafeString()), "Brow Bulge - ", "; ") +
                      GetComment(GetDisplayValue("PSEYESQUEEZE", Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE]["PAINSCALE_ID"].ToSafeString()), "Eye Squeeze - ", "; ") +
                      GetComment(GetDisplayValue("PSNASOLABIAL", Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL]["PAINSCALE_ID"].ToSafeString()), "Nasolabial Furrow - ", "; "));
                    sb.Append("\n");
                }
            }
            // NVPS line, built from its five rows.
            if (isenableNVPSComment == true)
            {
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                || Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                || Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                || Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                || Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    sb.Append("NVPS Score values are : " +
                      GetComment(GetDisplayValue("PSFACEADULT", Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT]["PAINSCALE_ID"].ToSafeString()), "Face - ", "; ") +
                      GetComment(GetDisplayValue("PSACTMOVE", Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE]["PAINSCALE_ID"].ToSafeString()), "Activity (Movement) - ", "; ") +
                      GetComment(GetDisplayValue("PSGUARDING", Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING]["PAINSCALE_ID"].ToSafeString()), "Guarding - ", "; ") +
                      GetComment(GetDisplayValue("PSPHYSIOLOGY", Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY]["PAINSCALE_ID"].ToSafeString()), "Physiology(vital signs) - ", "; ") +
                      GetComment(GetDisplayValue("PSRESPIRATORY", Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY]["PAINSCALE_ID"].ToSafeString()), "Respiratory - ", "; "));
                    sb.Append("\n");
                }
            }
            // NPASS line, built from its five rows.
            if (isenableNPASSComment == true)
            {
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                        || Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                        || Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                        || Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != ""
                        || Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PAINSCALE_ID].ToSafeString() != "")
                {
                    sb.Append("NPASS Score values are : " +
                      GetComment(GetDisplayValue("PSCRYINGIRRT", Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT]["PAINSCALE_ID"].ToSafeString()), "Crying Irritability - ", "; ") +
                      GetComment(GetDisplayValue("PSBEHAVIORSTATE", Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE]["PAINSCALE_ID"].ToSafeString()), "Behavior State - ", "; ") +
                      GetComment(GetDisplayValue("PSVITALSIGNS", Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS]["PAINSCALE_ID"].ToSafeString()), "Vital Signs (HR; RR; BP; SaO2) - ", "; ") +
                      GetComment(GetDisplayValue("PSFACIALEXPR", Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR]["PAINSCALE_ID"].ToSafeString()), "Facial Expression - ", "; ") +
                      GetComment(GetDisplayValue("PSEXTREMITIESTONE", Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE]["PAINSCALE_ID"].ToSafeString()), "Extremities Tone - ", "; "));
                    sb.Append("\n");
                }
            }
            // GetComment adds the "Pain Scale :" prefix only when the builder holds text, so with
            // no qualifying section the method returns an empty string. Example: a single Cries
            // line L gives "Pain Scale :" followed directly by L, with no space after the colon.
            return GetComment(sb.ToString(), "Pain Scale :", "").ToSafeString();

        }

        /// <summary>
        ///     To Show Dialog
        /// </summary>
        /// <returns>Dialog Result</returns>
        public bool? ShowDialog()
        {
            // When no model is attached the method returns false instead of showing anything.
            return Model != null ? Model.ShowDialog() : false;
        }

        #endregion
        #region NotImplemented
        /// <summary>
        /// These base-class hooks are left empty; this controller loads its lookups and combo-box
        /// properties in AttachModel and PerformSpecificAction instead.
        /// </summary>
        protected override void CreateFilterLookups()
        {

        }
        protected override void CreateProperties()
        {

        }

        protected override void CreateUniqueProperties()
        {

        }

        protected override void GetSelectedProcedureData()
        {

        }


        protected override void CreateLookups()
        {

        }
        protected override void CreateConstantLookups()
        {

        }
        /// <summary>
        /// To Create Commands
        /// </summary>
        protected override void CreateCommands()
        {
            // Both commands ignore their parameter and call the private save or cancel routine.
            Commands = new Dictionary<string, System.Windows.Input.ICommand>
            {
                { "SaveCommand", new RelayCommand<PainQualityViewModel>(o => SaveCommand()) },
                { "CancelCommand", new RelayCommand<PainQualityViewModel>(o => CancelCommand()) }
            };
        }


        /// <summary>
        /// Create Pain Scale Tables
        /// </summary>
        protected override void CreateTable()
        {
            // PRID is read from the parent row and converted to decimal.
            var primaryKey = painScaleRow[0][ColumnStringDeclarations.PRID].SafeConvert<decimal>();

            // The parent row holds the saved COMMENTSTRING and is marked Updated by SaveCommand
            // when any child row is saved.
            Tables[TableStringDeclarations.PR_PAINSCALE] = painScaleRow[0];

            // Child rows are taken by fixed position, and the same order is used by the listeners,
            // SaveCommand and CancelCommand; a caller that builds painScaleRow must put each row
            // at the index shown here.
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYING] = painScaleRow[1];
            Tables[TableStringDeclarations.PR_PAINSCALE_REQO2] = painScaleRow[2];
            Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS] = painScaleRow[3];
            Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION] = painScaleRow[4];
            Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS] = painScaleRow[5];
            Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER] = painScaleRow[6];
            Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC] = painScaleRow[7];
            Tables[TableStringDeclarations.PR_PAINSCALE_LEGS] = painScaleRow[8];
            Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY] = painScaleRow[9];
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC] = painScaleRow[10];
            Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY] = painScaleRow[11];
            Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2] = painScaleRow[12];

            Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE] = painScaleRow[13];
            Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE] = painScaleRow[14];
            Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM] = painScaleRow[15];
            Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT] = painScaleRow[16];
            Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE] = painScaleRow[17];
            Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE] = painScaleRow[18];
            Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL] = painScaleRow[19];

            Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT] = painScaleRow[20];
            Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE] = painScaleRow[21];
            Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING] = painScaleRow[22];
            Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY] = painScaleRow[23];
            Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY] = painScaleRow[24];

            Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT] = painScaleRow[25];
            Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE] = painScaleRow[26];
            Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS] = painScaleRow[27];
            Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR] = painScaleRow[28];
            Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE] = painScaleRow[29];
            // Each table entry, the parent included, is also registered on Model.Tables under the
            // same key; PerformSpecificAction then passes Model.Tables to AddPropertyForComboBox.
            Tables.ForEach(t => Model.Tables.AddTableProperty(t.Key, t.Value));
        }

        #endregion

    }
}
