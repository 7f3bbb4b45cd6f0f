/*
 * Builds the tables, lookups and bindings that the referring/receiving screen uses, and wires
 * change listeners onto them. CreateTable loads one TableRow per name into Tables, mostly through
 * referringReceivingService and keyed on chartDetails.PRID or on ids read from PR_MAIN.
 * CreateLookups and AddTableLookupToModel then read STATE and COUNTY values from those rows to
 * filter some lookups, so they depend on CreateTable having run. AddTableLookupToModel publishes
 * Lookups and Tables onto model, after which the combo box and multi-selection helpers bind
 * columns to lookups through ReferringReceivingViewModel. AddEventListener attaches handlers to
 * the same row objects stored in Tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    public partial class ReferringReceivingController : telviRo.Framework.Controller
    {
        /// <summary>
        /// Fills the state and county of a hospital on controller load
        /// </summary>
        /// <param name="hospitalTable">The table on which to set the values</param>
        /// <param name="prmainColumn">The column that has the hospital id in pr_main</param>
        /// <param name="stateID">The state value to store in PR_MAIN</param>
        /// <param name="countyId">The county value to store in PR_MAIN</param>
        private void SetHospitalStateCountyOnLoad(string hospitalTable, string prmainColumn, ref string stateID, ref string countyId)
        {
            // Select() with no filter returns every hospital row, so this is a linear scan. It
            // takes the first row whose HOSP_ID, as a string, equals the PR_MAIN column named by
            // prmainColumn, also as a string.
            var dr = allHospitals.Select().FirstOrDefault(r => r[ColumnStringDeclarations.HOSP_ID].ToSafeString() == Tables[TableStringDeclarations.PR_MAIN][prmainColumn].ToSafeString());
            if (dr != null)
            {
                //State
                var lookupState = Lookups[LookupStringDeclarations.HOSPITALSTATE].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().ToUpper() == dr[ColumnStringDeclarations.STATE].ToSafeString().ToUpper());
                Tables[hospitalTable][ColumnStringDeclarations.STATE] = (lookupState != null) ? lookupState.Display : null;
                stateID = (lookupState != null) ? lookupState.Value.ToSafeString() : string.Empty;

                //County
                var lookupCounty = Lookups[LookupStringDeclarations.HOSPITALCOUNTY].Cast<LookupValue>().FirstOrDefault(l=>l.Value.ToSafeString().ToUpper()==dr[ColumnStringDeclarations.COUNTY].ToSafeString().ToUpper());
                Tables[hospitalTable][ColumnStringDeclarations.COUNTY] = (lookupCounty != null) ? lookupCounty.Display : null;
                countyId = (lookupCounty != null) ? lookupCounty.Value.ToSafeString() : string.Empty;
            }
            else
            {
                // With no matching hospital the columns are set to empty strings rather than null,
                // and stateID and countyId keep whatever the caller passed in.
                Tables[hospitalTable][ColumnStringDeclarations.STATE] = string.Empty;
                Tables[hospitalTable][ColumnStringDeclarations.COUNTY] = string.Empty;
            }
        }


        /// <summary>
        /// Gets all the referring mode descriptors at once
        /// </summary>
        /// <returns>String of all the modedescrptor</returns>
        private String GetAllReferringModeDescriptors()
        {
            using (new Tracer("ReferringReceivingController-GetAllReferringModeDescriptors"))
            {
                // Every ID is followed by the delimiter, so the result has a trailing delimiter.
                // For example, IDs 3 and 7 give "3", delimiter, "7", delimiter, and an empty table
                // gives an empty string.
                StringBuilder modeDescriptorValues = new StringBuilder();

                foreach (DataRow dr in allRefModeDescriptor.Rows)
                {
                    modeDescriptorValues.Append(dr[ColumnStringDeclarations.ID].ToSafeString());
                    modeDescriptorValues.Append(StringDeclarations.StringDelimiter);
                }
                return modeDescriptorValues.ToString();
            }
        }

        /// <summary>
        /// Builds the same delimiter-terminated ID string as the referring mode method, but over
        /// the rows of allTransportMode.
        /// </summary>
        private String GetAllTransportModeDescriptors()
        {
            using (new Tracer("ReferringReceivingController-GetAllTransportModeDescriptors"))
            {
                StringBuilder transportModeDescriptorValues = new StringBuilder();

                foreach (DataRow dr in allTransportMode.Rows)
                {
                    transportModeDescriptorValues.Append(dr[ColumnStringDeclarations.ID].ToSafeString());
                    transportModeDescriptorValues.Append(StringDeclarations.StringDelimiter);
                }
                return transportModeDescriptorValues.ToString();
            }
        }

        /// <summary>
        /// Builds the same delimiter-terminated ID string over the rows of allDestbasis.
        /// </summary>
        private String GetAllDestinationBasis()
        {
            using (new Tracer("ReferringReceivingController-GetAllDestinationBasis"))
            {
                StringBuilder destinationBasisValues = new StringBuilder();

                foreach (DataRow dr in allDestbasis.Rows)
                {
                    destinationBasisValues.Append(dr[ColumnStringDeclarations.ID].ToSafeString());
                    destinationBasisValues.Append(StringDeclarations.StringDelimiter);
                }
                return destinationBasisValues.ToString();
            }
        }

        /// <summary>
        /// Adds a multiple selection property to the model
        /// </summary>
        private void AddMultipleSelectionProperty()
        {
            // Each call pairs one of the three descriptor tables loaded by CreateTable with a
            // property name and a lookup, matching on the ID column. The tables must already be in
            // model.Tables, so this runs after AddTableLookupToModel.
            AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_RESPONSEMODE_DESCR, PropertyStringDeclarations.REFMODEDESCVALUE, LookupStringDeclarations.REFMODEDESC, ColumnStringDeclarations.ID);
            AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_TRANSPORTMODE_DESCR, PropertyStringDeclarations.TRANSPORTMODEDESCRVALUE, LookupStringDeclarations.TRANSPORTMODEDESCR, ColumnStringDeclarations.ID);
            AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_DESTINATION_BASIS, PropertyStringDeclarations.DESTBASISVALUE, LookupStringDeclarations.DESTBASIS, ColumnStringDeclarations.ID);
        }

        /// <summary>
        /// Loads the referring receiving data.
        /// </summary>
        private void CreateTable()
        {
            using (new Tracer("ReferringReceivingController-CreateTable"))
            {
                // PR_MAIN is loaded first because later rows are keyed on its REF_ID, REC_ID and
                // OUTCOME. An already supplied prMainTableRow is reused, and only when it is null
                // is the row fetched by PRID.
                this.Tables[TableStringDeclarations.PR_MAIN] = (prMainTableRow == null) ?
                    referringReceivingService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<String, Object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } }) : prMainTableRow;
                // SERVICES and TB_DATAPOINTS are requested with an empty filter dictionary.
                this.Tables[TableStringDeclarations.SERVICES] = referringReceivingService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<String, Object>());
                this.Tables[TableStringDeclarations.TB_DATAPOINTS] = referringReceivingService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<String, Object>());
                // Both hospital rows come from the same HOSPITAL source and differ only in key:
                // REF_ID gives the referring hospital, REC_ID gives the receiving one. Each id is
                // converted with GetDecimal before the lookup.
                this.Tables[TableStringDeclarations.HOSPITALREFERRING] = referringReceivingService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<String, Object> { { ColumnStringDeclarations.HOSP_ID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal() } });
                this.Tables[TableStringDeclarations.HOSPITALRECEIVING] = referringReceivingService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<String, Object> { { ColumnStringDeclarations.HOSP_ID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal() } });
                this.Tables[TableStringDeclarations.PR_REFREC] = referringReceivingService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<String, Object> { { ColumnStringDeclarations.PRID, chartDetails.PRID } });
                this.Tables[TableStringDeclarations.TB_PROUTCOME] = referringReceivingService.GetTableRow(TableStringDeclarations.TB_PROUTCOME, new Dictionary<String, Object> { { ColumnStringDeclarations.ID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.OUTCOME].GetDecimal() } });
                // SERVICES_EXPORT is filtered on STATE equal to StringDeclarations.PA, not on
                // anything from the current record.
                this.Tables[TableStringDeclarations.SERVICES_EXPORT] = referringReceivingService.GetTableRow(TableStringDeclarations.SERVICES_EXPORT, new Dictionary<String, Object> { { ColumnStringDeclarations.STATE, StringDeclarations.PA } });
                // PR_ADDRESS is read twice for the same PRID. REFREC 1 is stored as the referring
                // address and REFREC 2 as the receiving address.
                this.Tables[TableStringDeclarations.PR_ADDRESSREF] = referringReceivingService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<String, Object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.REFREC, 1 } });
                this.Tables[TableStringDeclarations.PR_ADDRESSREC] = referringReceivingService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<String, Object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.REFREC, 2 } });
                // The three descriptor tables are requested with an empty filter dictionary and
                // are later bound as multiple-selection properties.
                this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR] = referringReceivingService.GetTableRow(TableStringDeclarations.PR_RESPONSEMODE_DESCR, new Dictionary<String, Object>());
                this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR] = referringReceivingService.GetTableRow(TableStringDeclarations.PR_TRANSPORTMODE_DESCR, new Dictionary<String, Object>());
                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS] = referringReceivingService.GetTableRow(TableStringDeclarations.PR_DESTINATION_BASIS, new Dictionary<String, Object>());
            }
        }

        /// <summary>
        /// Updates the table row by copying values from a table row to another and avoiding th avoided columns
        /// </summary>
        /// <param name="copyFrom">Source TableRow</param>
        /// <param name="copyTo">Destination TableRow</param>
        /// <param name="avoidColumns">Columns to avoid</param>
        /// <param name="columnsToCopy">Columns to copy</param>
        private void UpdateTableRow(TableRow copyFrom, TableRow copyTo, string[] avoidColumns, string[] columnsToCopy)
        {
            // The copy is skipped when model is null, so nothing changes and no error is raised.
            // Otherwise the static ReferringReceivingViewModel.UpdateTableRow does the work,
            // honouring the avoid and copy column lists.
            if (this.model != null)
            {
                ReferringReceivingViewModel.UpdateTableRow(copyFrom, copyTo, avoidColumns, columnsToCopy);
            }
        }

        #region Lookup
        
        /// <summary>
        /// Creates lookups
        /// </summary>
        private void CreateLookups()
        {
            // Both county lists are requested under the COUNTYWITHSTATE name but filtered by
            // different states: the referring address STATE here and the receiving address STATE
            // on the next line. They are stored under separate keys so the two sides can differ.
            this.Lookups[LookupStringDeclarations.COUNTYWITHSTATE] = new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.COUNTYWITHSTATE, Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]));
            this.Lookups[LookupStringDeclarations.COUNTYWITHSTATEOTHERREC] = new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.COUNTYWITHSTATE, Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE]));
            // The city lookups start as empty collections.
            this.Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS] = new System.Collections.ObjectModel.ObservableCollection<object>();
            this.Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC] = new System.Collections.ObjectModel.ObservableCollection<object>();

            // Each lookupsRequired entry is fetched in parallel and stored under its Key. The
            // entry's Value is the lookup name passed to the service.
            lookupsRequired.AsParallel().ForEach(l =>
            {
                Lookups[l.Key] = new ObservableCollection<object>(lookupService.GetLookupFor(l.Value));
            });

            // ALLSTATE and CANADAALLSTATE are copied into plain LookupValue arrays after the
            // parallel load. CopyTo into a LookupValue[] throws if any element is not a
            // LookupValue.
            lookupAllstate = new LookupValue[Lookups[LookupStringDeclarations.ALLSTATE].Count];
            Lookups[LookupStringDeclarations.ALLSTATE].CopyTo(lookupAllstate, 0);

            lookupCanadaAllstate = new LookupValue[Lookups[LookupStringDeclarations.CANADAALLSTATE].Count];
            Lookups[LookupStringDeclarations.CANADAALLSTATE].CopyTo(lookupCanadaAllstate, 0);
        }


        /// <summary>
        /// Adds the lookup table to model.
        /// </summary>
        private void AddTableLookupToModel()
        {
            using (new Tracer("ReferringReceivingController-AddTableLookupToModel"))
            {
                // The MCD lookup is filtered by the referring hospital row's STATE as a string and
                // its COUNTY as a decimal.
                Lookups[LookupStringDeclarations.MCD] = new System.Collections.ObjectModel.ObservableCollection<object>(referringReceivingService.GetLookupForMcd(
                    Tables[TableStringDeclarations.HOSPITALREFERRING][ColumnStringDeclarations.STATE].ToSafeString(), 
                    Tables[TableStringDeclarations.HOSPITALREFERRING][ColumnStringDeclarations.COUNTY].GetDecimal()));

                // OTHERREFERRINGNAME is fetched with a literal name through the filtered
                // other-referring/receiving call, not through lookupsRequired.
                Lookups[LookupStringDeclarations.OTHERREFERRINGNAME] = new ObservableCollection<object>(lookupService.GetFilteredLookupForOtherRefRec("OTHERREFERRINGNAME"));

                // Lookups is assigned to model before the property loops run. The MCD and
                // OTHERREFERRINGNAME entries added above are included in both.
                this.model.lookups = Lookups;

                // Each lookup is registered as a named property on model.Lookups, cast to
                // IDynamicModel, and the registrations run in parallel.
                Lookups.AsParallel().ForEach(l => {
                    ((IDynamicModel)this.model.Lookups).AddLookupsProperty(l.Key, l.Value);    
                });
                
                // Each loaded table row becomes a named property on model.Tables. The combo box
                // and multi-selection bindings look tables up there, so this must precede them.
                this.Tables.AsParallel().ForEach(t => {
                    this.model.Tables.AddTableProperty(t.Key, t.Value);
                });                
            }
        }

        #endregion

        /// <summary>
        /// Adds the extra property to model.
        /// </summary>
        private void AddExtraProperty()
        {
            // Hands the current tables and lookups to the model, together with chartService and
            // the cached allEMS and allTB_PrCity data.
            this.model.AddExtraProperty(Tables, Lookups, chartService, allEMS, allTB_PrCity);
        }

        /// <summary>
        /// Creates the combobox lookup with lookups.
        /// </summary>
        private void CreateComboboxProperty()
        {
            // Each call binds a property on a table to a lookup and to the column that stores the
            // selected value. The location code on PR_REFREC uses the MCD lookup built in
            // AddTableLookupToModel.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_REFREC, PropertyStringDeclarations.LOCATION_CODEVALUE, LookupStringDeclarations.MCD, ColumnStringDeclarations.LOCATION_CODE);

            // The referring side of PR_MAIN: hospital, unit, physician, mode and grid columns each
            // get a lookup-backed property.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_IDVALUE, LookupStringDeclarations.HOSPITALSREFERRING, ColumnStringDeclarations.REF_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.HOSPITALLOCATIONREFVALUE, LookupStringDeclarations.HOSPITALUNIT, ColumnStringDeclarations.LOCATION);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_MDVALUE, LookupStringDeclarations.REFMD, ColumnStringDeclarations.REF_MD);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_MODEVALUE, LookupStringDeclarations.PRMODES, ColumnStringDeclarations.REF_MODE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.SCENEGRIDREFVALUE, LookupStringDeclarations.SCENEGRID, ColumnStringDeclarations.SCENEGRID);


            
            // The receiving side mirrors the referring bindings, reusing the HOSPITALUNIT, REFMD,
            // PRMODES and SCENEGRID lookups on the REC_* and DESTGRID columns.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REC_IDVALUE, LookupStringDeclarations.HOSPITALSRECEIVING, ColumnStringDeclarations.REC_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REC_UNITVALUE, LookupStringDeclarations.HOSPITALUNIT, ColumnStringDeclarations.REC_UNIT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REC_MDVALUE, LookupStringDeclarations.REFMD, ColumnStringDeclarations.REC_MD);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REC_MODEVALUE, LookupStringDeclarations.PRMODES, ColumnStringDeclarations.REC_MODE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.DESTGRIDRECVALUE, LookupStringDeclarations.SCENEGRID, ColumnStringDeclarations.DESTGRID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.DESIGVALUE, LookupStringDeclarations.DESIGNATION, ColumnStringDeclarations.REC_HOSP_DESIGNATION);           

            // PR_MAIN.REF_ID backs three properties: this EMS one, the hospital one above and the
            // other-name one below, each against a different lookup.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_IDEMSVALUE, LookupStringDeclarations.EMSNAMEREF, ColumnStringDeclarations.REF_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_COUNTYEMSVALUE, LookupStringDeclarations.COUNTYWITHSTATE, ColumnStringDeclarations.REF_COUNTY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREF, PropertyStringDeclarations.REF_CITYEMSVALUE, LookupStringDeclarations.CITYWITHCOUNTY, ColumnStringDeclarations.REF_CITYEMS);

            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REC_IDEMSVALUE, LookupStringDeclarations.EMSNAMEREC, ColumnStringDeclarations.REC_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.REC_COUNTYEMSVALUE, LookupStringDeclarations.COUNTYWITHSTATE, ColumnStringDeclarations.COUNTY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.REC_CITYEMSVALUE, LookupStringDeclarations.CITYWITHCOUNTY, ColumnStringDeclarations.REC_CITYEMS);

            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_IDOTHERVALUE, LookupStringDeclarations.OTHERREFERRINGNAME, ColumnStringDeclarations.REF_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREF, PropertyStringDeclarations.OTHERLOCATIONREFVALUE, LookupStringDeclarations.OTHERLOCATION, ColumnStringDeclarations.COMMON_ID);
            // STATEOTHERVALUE is bound on both address tables, but with ALLSTATE for the referring
            // side and RECALLSTATE for the receiving side.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREF, PropertyStringDeclarations.STATEOTHERVALUE, LookupStringDeclarations.ALLSTATE, ColumnStringDeclarations.STATE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_COUNTYOTHERVALUE, LookupStringDeclarations.COUNTYWITHSTATE, ColumnStringDeclarations.REF_COUNTY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREF, PropertyStringDeclarations.CITYVALUE, LookupStringDeclarations.CITYWITHCOUNTY, ColumnStringDeclarations.CITY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREF, PropertyStringDeclarations.REF_COUNTRYOTHERVALUE, LookupStringDeclarations.COUNTRYREF, ColumnStringDeclarations.COUNTRY);

            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REC_IDOTHERVALUE, LookupStringDeclarations.OTHERRECEIIVINGNAME, ColumnStringDeclarations.REC_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.OTHERLOCATIONRECVALUE, LookupStringDeclarations.OTHERLOCATION, ColumnStringDeclarations.COMMON_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.STATEOTHERVALUE, LookupStringDeclarations.RECALLSTATE, ColumnStringDeclarations.STATE);
            // The receiving county uses COUNTYWITHSTATEOTHERREC, which CreateLookups filters by
            // the receiving address STATE rather than the referring one.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.REC_COUNTYOTHERVALUE, LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, ColumnStringDeclarations.COUNTY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.CITYVALUE, LookupStringDeclarations.CITYWITHCOUNTYOTHERREC, ColumnStringDeclarations.CITY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_ADDRESSREC, PropertyStringDeclarations.REC_COUNTRYOTHERVALUE, LookupStringDeclarations.COUNTRYREC, ColumnStringDeclarations.COUNTRY);
            
            
            
        }

        /// <summary>
        /// Does nothing while model is null. Otherwise it passes the current Lookups and Tables to
        /// ReferringReceivingViewModel.AddPropertyForComboBox, so the binding resolves against the
        /// loaded data.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModel tables, String tableName, String propertyName, string lookupType, string lookupForProperty)
        {
            if (this.model != null)
            {
                ReferringReceivingViewModel.AddPropertyForComboBox(tables, tableName, propertyName, lookupType, lookupForProperty, Lookups, Tables);
            }
        }

        /// <summary>
        /// Sets the table column values.
        /// </summary>
        private void SetTableColumnValues()
        {
            // Delegates to ReferringReceivingViewModel, passing the controller's current Tables
            // and Lookups.
            ReferringReceivingViewModel.SetTableColumnValues(Tables, Lookups);
            
        }

        /// <summary>
        /// Adds the event listener.
        /// </summary>
        private void AddEventListener()
        {
            // Each handler is removed before it is added, so repeated calls attach it only once
            // per row.
            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_REFREC], OnPR_REFRECChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_REFREC], OnPR_REFRECChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.HOSPITALREFERRING], OnHOSPITALREFERRINGChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.HOSPITALREFERRING], OnHOSPITALREFERRINGChanged);

            // The receiving hospital row shares the OnHOSPITALREFERRINGChanged handler with the
            // referring hospital row.
            RemoveWeakEventListener(this.Tables[TableStringDeclarations.HOSPITALRECEIVING], OnHOSPITALREFERRINGChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.HOSPITALRECEIVING], OnHOSPITALREFERRINGChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_ADDRESSREC], OnPR_ADDRESSRECChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_ADDRESSREC], OnPR_ADDRESSRECChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR], OnPR_RESPONSEMODEChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR], OnPR_RESPONSEMODEChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR], OnPR_TRANSPORTMODEChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR], OnPR_TRANSPORTMODEChanged);

            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS], OnPR_DESTINATIONBASISChanged);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS], OnPR_DESTINATIONBASISChanged);

            // This second PR_MAIN listener is limited to the REF_COUNTY column, alongside the
            // general OnPRMAINChanged listener above.
            RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], OnPR_MAIN_REF_COUNTYChanged, ColumnStringDeclarations.REF_COUNTY);
            AddWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], OnPR_MAIN_REF_COUNTYChanged, ColumnStringDeclarations.REF_COUNTY);

            // This listener is attached to the model itself rather than to a table row.
            RemoveWeakEventListener(this.model, OnCityZipRefRecLookupValueChanged);
            AddWeakEventListener(this.model, OnCityZipRefRecLookupValueChanged);
        }

    }
}
