/*
 * Edits one wound care procedure for the current chart by binding editable table rows for the
 * procedure, its complications and its wound-care sites to the view, then writing them back. The
 * constructor loads those rows, the services settings row, the lookup lists, twelve checkbox
 * properties and the combo-box bindings, and it must run RegisterTables first because the later
 * steps read the rows it fills. The rows live in the shared TablesRequired map. Two cached
 * DataTables keep the previously stored complications and sites. SaveProcedure packs the checkbox
 * flags, stamps the procedure with the vitals event and date, saves it, then compares the selected
 * sites with the cached table to delete dropped sites and insert new ones. RemoveProcedure rolls
 * back pending edits on the three edited rows.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace telviRo.Application.ViewModels
{
    public class ProcedureWoundCareViewModel : ProcedureBaseViewModel
    {
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Complications already stored for the selected event and PRID. GetFilteredComplication
        /// reads it, and SaveProcedure passes it to SaveComplicationsDetails.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Wound-care sites already stored for the event and PRID. It is assigned once in
        /// RegisterTables and is both the seed for the site selection and the before-state that
        /// SaveProcedure compares against.
        /// </summary>
        private DataTable allWoundCareSiteTable;
        /// <summary>
        /// Written as the complication value only when the services row's PR_COMPLICATION_DEFAULT
        /// flag is 1 (see GetComplicationDefaultValue).
        /// </summary>
        private const int COMPVALUE = 4500;
        private bool isWoundCareCodeVisible;

        /// <summary>
        /// Accumulator for GetFilteredComplication. It is reset to empty at the start of every
        /// call, so nothing carries over between calls.
        /// </summary>
        private string filterComplications = string.Empty;
        /// <summary>
        /// Keys and values are identical. RegisterLookups upper-cases both, uses the key as the
        /// lookup's registered name and passes the value to lookupService.GetLookupFor.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
        {
            {LookupStringDeclarations.COMPLICATIONS,LookupStringDeclarations.COMPLICATIONS},
            {LookupStringDeclarations.RESPONSE,LookupStringDeclarations.RESPONSE},
            {LookupStringDeclarations.WOUNDCARESITE,LookupStringDeclarations.WOUNDCARESITE},
            {LookupStringDeclarations.WOUNDCAREACTION,LookupStringDeclarations.WOUNDCAREACTION},
            {LookupStringDeclarations.WOUNDCAREPROCODE,LookupStringDeclarations.WOUNDCAREPROCODE}
        };

        public ProcedureWoundCareViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            // The services and chart details must be stored before the Register calls, because
            // RegisterTables queries vitalService with ids taken from chartDetails.
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;

            // Must come first: RegisterLookups checks the PR_PROCEDURES row and reads its PRID,
            // and ShowHideControls reads the SERVICES row, so both depend on the rows this call
            // fills.
            RegisterTables();
            RegisterLookups();
            RegisterProperties();
            RegisterAttachedLookup();
            // Runs last because it needs the SERVICES row loaded by RegisterTables.
            ShowHideControls();
        }

        #region Public Fields

        public bool IsWoundCareCodeVisible
        {
            get
            {
                return isWoundCareCodeVisible;
            }

            set
            {
                isWoundCareCodeVisible = value;
                // Notifies the view so the wound care code field is shown or hidden as soon as
                // ShowHideControls sets the value.
                RaisePropertyChanged("IsWoundCareCodeVisible");
            }
        }
        #endregion

        public override void SaveProcedure(object vitalsTable)
        {

            // When no complication was chosen, this falls back to the services default, which may
            // itself be an empty string if the default flag is not 1.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }

            // Packs the twelve action columns into FIELD3 before the procedure row is saved, so
            // the saved row carries the summary.
            SetWoundCareActionValue();
            // The 'as' cast yields null for any argument that is not a TableRow, and the next
            // lines index into this entry, so callers must pass the vitals TableRow.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;

            // Copying EVENTID and DT from the vitals row ties the procedure to the same event and
            // time as the vitals being saved.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.WoundCare;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 1;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.U] = 1;
            // Stored comment is the user's own text, a space, then the generated wound care text
            // built from the procedure, complication and site rows. With empty user comments it
            // therefore begins with a single space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] =
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " "
                + CommentGenerator.GetWoundCareComment(
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES],
                    TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS],
                    TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE]);
            // Saves the procedure row first. Lines below then copy its PRID and EVENTID onto the
            // wound-site row used for the delete and insert calls.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            // Builds the complication list from the cached allComplicationsTable rows whose
            // MEDFIELD is "p". It does not read the PR_PROC_COMPLICATIONS row edited in the view.
            var selectedComplication = GetFilteredComplication("p");

            // RemoveEmptyEntries drops the empty item left by the trailing delimiter, so a list
            // built as "A" + delimiter + "B" + delimiter splits into exactly two items, and an
            // empty list gives none.
            var complications = selectedComplication.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(complications, allComplicationsTable, vitalService);
            // The multi-selection binding stores the chosen site IDs as one delimited string in
            // the ID column. Splitting it gives the current selection to compare against the
            // cached table.
            var woundCaresites = TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);


            // The shared PR_WOUNDCARE_SITE row is reused as the argument record for every delete
            // and insert below, so it must carry the procedure's PRID and EVENTID first.
            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.PRID] =
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.EVENTID] =
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];

            // Deletes every stored site whose ID is no longer selected. Example: stored sites 1,
            // 2, 3 and selection 2, 4 delete 1 and 3, leave 2 untouched and, in the loop below,
            // insert 4. Each delete overwrites the shared row's SQL id and ID columns with the
            // stored row's values.
            allWoundCareSiteTable.Rows.Cast<DataRow>().ForEach(r =>
            {
                if (woundCaresites.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 &&
                    r[ColumnStringDeclarations.SQL_PR_WOUNDCARE_SITE_ID] != null)
                {
                    TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.SQL_PR_WOUNDCARE_SITE_ID] =
                          r[ColumnStringDeclarations.SQL_PR_WOUNDCARE_SITE_ID];
                    TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                    vitalService.DeleteWoundCareSite(TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE]);
                }
            });

            // Inserts each selected ID that has no row in the cached table. The SQL id is cleared
            // so the insert does not carry the id of a site deleted just before.
            woundCaresites.ForEach(v =>
                {
                    if (allWoundCareSiteTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                    {

                        TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.ID] = v;
                        TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.SQL_PR_WOUNDCARE_SITE_ID] = null;
                        vitalService.InsertWoundCareSite(TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE]);
                    }
                });

        }

        /// <summary>
        /// Reverts pending edits on the procedure, complication and wound-site rows and reports
        /// success unconditionally. The SERVICES and PR_VITALS entries are left as they are.
        /// </summary>
        public override Boolean RemoveProcedure()
        {
            //Clean table

            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE].RejectChanges();
            return true;
        }

        protected override void RegisterTables()
        {
            // Both chart ids are converted to decimal once and reused for every query and PRID
            // assignment below.
            var prid = (decimal)chartDetails.PRID;
            var eventId = (decimal)chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            // Loads the editable procedure row for the selected event and the selected procedure
            // name.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());

            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prid;

            // With an event id of 0 the row has no stored date, so DT defaults to the current
            // time.
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }


            // Accepting here makes the PRID and the default date part of the baseline, so a later
            // RejectChanges in RemoveProcedure returns to these values rather than to the raw
            // loaded row.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // The "p" argument matches the MEDFIELD filter used by GetFilteredComplication in this
            // class.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] =
                vitalService.GetEditableComplications(eventId, prid, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prid;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            allComplicationsTable =
                vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);

            // Seeds the complication selection from the stored complications whose MEDFIELD is
            // "p". When there are none, it uses the services default, which can also be empty.
            var filterValue = GetFilteredComplication("p");

            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] =
                    string.IsNullOrEmpty(filterValue) ? GetComplicationDefaultValue() : filterValue;

            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE] =
                vitalService.GetEditableWoundCareSite(eventId, prid);
            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.PRID] = prid;
            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE].AcceptChanges();
            allWoundCareSiteTable = vitalService.GetWoundCareSite(eventId, prid);
            // Seeds the site selection with every stored site ID, each followed by the delimiter.
            // For example, sites 5 and 7 give "5", delimiter, "7", delimiter, which the
            // multi-selection binding and SaveProcedure both split on.
            TablesRequired[TableStringDeclarations.PR_WOUNDCARE_SITE][ColumnStringDeclarations.ID] = GetWoundCareSite();

            // Registers every row after all assignments so the bound properties see the final
            // values, including the entries replaced above.
            TablesRequired.ForEach(t =>
            {
                Tables.AddTableProperty(t.Key, t.Value);
            });
        }

        protected override void RegisterLookups()
        {
            lookupsRequired.ForEach(l =>
            {
                // Both the registered key and the requested lookup name are upper-cased, so the
                // lookup constants may be in any case.
                LookupsRequired.Add(l.Key.ToUpper(), new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper())));
            });

            // Crew, authorization and the final registration of every lookup with Lookups all
            // happen only when the procedure row exists. Without it no lookup, including those
            // added above, reaches the view's Lookups.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                LookupsRequired.Add(LookupStringDeclarations.CREWID,
                    new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // Authorization starts with one blank entry whose value is null, so the combo box
                // offers an empty choice ahead of the filtered and queried entries appended below.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION,
                   new System.Collections.ObjectModel.ObservableCollection<object>() { new LookupValue { Display = "", Value = null } });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(
                       new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                // Appends every authorization from the query, aliased to Display and value, after
                // the entries filtered by the procedure's PRID.
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(
                       new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));

                LookupsRequired.ForEach(l =>
                {
                    Lookups.AddLookupsProperty(l.Key, l.Value);
                });
            }


        }

        protected override void RegisterCommands()
        {
        }

        protected override void RegisterProperties()
        {
            // A checkbox counts as checked when its column holds any non-empty value. Null and
            // empty strings both read as unchecked.
            Func<string, bool> isControlChecked = delegate(string c1) {
                return !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][c1].ToSafeString());
            };

            // Writes through the bound DynamicModel rather than TablesRequired. When checked, the
            // column receives its own column name as its value, for example the COLDPACK name
            // stored into the COLDPACK column. When cleared, the column is set to null. The
            // returned true is not used by the setters below.
            Func<bool, string, bool> setActionValue = delegate(bool s1, string s2) {
                if (s1)
                {
                    Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(s2, s2);
                }
                else
                {
                    Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(s2, null);
                }
                return true;
            };

            // Each of the twelve properties pairs a view checkbox with one action column. The
            // columns and their order match the ones SetWoundCareActionValue joins into FIELD3.
            Properties.Property(PropertyStringDeclarations.IsColdPackChecked, delegate()
                                    {
                                        return isControlChecked(ColumnStringDeclarations.COLDPACK);
                                    }, delegate(bool s)
                                    {
                                        setActionValue(s, ColumnStringDeclarations.COLDPACK);
                                    });

            Properties.Property(PropertyStringDeclarations.IsHotPackChecked, delegate()
                                 {
                                     return isControlChecked(ColumnStringDeclarations.HOTPACK);
                                 }, delegate(bool s)
                                 {
                                     setActionValue(s, ColumnStringDeclarations.HOTPACK);
                                 });

            Properties.Property(PropertyStringDeclarations.IsPatientWarmingChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.PATIENTWARMING);
                                }, delegate(Boolean s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.PATIENTWARMING);
                                });

            Properties.Property(PropertyStringDeclarations.IsDirectPressureChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.DIRECTPRESSURE);
                                }, delegate(bool s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.DIRECTPRESSURE);
                                });

            Properties.Property(PropertyStringDeclarations.IsHemostaticChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.HEMOSTATICAGENT);
                                }, delegate(Boolean s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.HEMOSTATICAGENT);
                                });

            Properties.Property(PropertyStringDeclarations.IsIrrigationChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.IRRIGATION);
                                }, delegate(bool s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.IRRIGATION);
                                });

            Properties.Property(PropertyStringDeclarations.IsOcclusiveChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.OCCLUSIVEDRESSING);
                                }, delegate(bool s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.OCCLUSIVEDRESSING);
                                });

            Properties.Property(PropertyStringDeclarations.IsTourniquetAppChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.TOURNIQUETAPPLIED);
                                }, delegate(bool s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.TOURNIQUETAPPLIED);
                                });

            Properties.Property(PropertyStringDeclarations.IsTourniquetUseChecked, delegate()
                                    {
                                        return isControlChecked(ColumnStringDeclarations.TOURNIQUETUSED);
                                    }, delegate(bool s)
                                    {
                                        setActionValue(s, ColumnStringDeclarations.TOURNIQUETUSED);
                                    });

            Properties.Property(PropertyStringDeclarations.IsEscarotomyChecked, delegate()
                                    {
                                        return isControlChecked(ColumnStringDeclarations.ESCAROTOMY);
                                    }, delegate(bool s)
                                    {
                                        setActionValue(s, ColumnStringDeclarations.ESCAROTOMY);
                                    });

            Properties.Property(PropertyStringDeclarations.IsJointChecked, delegate()
                                    {
                                        return isControlChecked(ColumnStringDeclarations.JOINTREDUCTION);
                                    }, delegate(bool s)
                                    {
                                        setActionValue(s, ColumnStringDeclarations.JOINTREDUCTION);
                                    });

            Properties.Property(PropertyStringDeclarations.IsTaserChecked, delegate()
                                {
                                    return isControlChecked(ColumnStringDeclarations.TASERBARBREMOVAL);
                                }, delegate(bool s)
                                {
                                    setActionValue(s, ColumnStringDeclarations.TASERBARBREMOVAL);
                                });
        }

        protected override void RegisterAttachedLookup()
        {
            // Each combo-box call binds a named view property to a registered lookup and the
            // procedure column given last, which holds the selected value.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "WOUNDCARECODEVALUE", LookupStringDeclarations.WOUNDCAREPROCODE, ColumnStringDeclarations.NEMSIS3);
            // Complications and sites are multi-selections, which is why their columns hold
            // delimiter-joined ID strings that SaveProcedure and RegisterTables split and build.
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_WOUNDCARE_SITE, PropertyStringDeclarations.WOUNDSITEVALUE, LookupStringDeclarations.WOUNDCARESITE, ColumnStringDeclarations.ID);
        }

        private void SetWoundCareActionValue()
        {
            StringBuilder actionValue = new StringBuilder();
            var woundcareProcedure = TablesRequired[TableStringDeclarations.PR_PROCEDURES];
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.COLDPACK].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.HOTPACK].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.PATIENTWARMING].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.DIRECTPRESSURE].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.HEMOSTATICAGENT].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.IRRIGATION].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.OCCLUSIVEDRESSING].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.TOURNIQUETAPPLIED].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.TOURNIQUETUSED].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.ESCAROTOMY].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.JOINTREDUCTION].ToSafeString());
            actionValue.Append(",");
            actionValue.Append(woundcareProcedure[ColumnStringDeclarations.TASERBARBREMOVAL].ToSafeString());

            woundcareProcedure[ColumnStringDeclarations.FIELD3] = actionValue.ToString();
        }

        /// <summary>
        /// Returns every cached site ID followed by the delimiter, or an empty string when no sites
        /// are stored.
        /// </summary>
        private string GetWoundCareSite()
        {
            var WoundCareSites = new StringBuilder();
            foreach (DataRow woundCareSite in allWoundCareSiteTable.Rows)
            {
                WoundCareSites.Append(woundCareSite[ColumnStringDeclarations.ID].ToSafeString());
                WoundCareSites.Append(StringDeclarations.StringDelimiter);
            }
            return WoundCareSites.ToString();
        }

        /// <summary>
        /// Returns the COMPLICATION values of cached rows whose MEDFIELD equals medField, each
        /// followed by the delimiter. It returns an empty string when the table is null, medField
        /// is null or nothing matches.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = string.Empty;
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow complication in allComplicationsTable.Rows)
                {
                    if (complication[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications += complication[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// Returns COMPVALUE as a string only when the services flag is non-empty and converts to
        /// 1. For example, "1" gives the constant, while "0" or an empty or null value gives an
        /// empty string. A non-numeric flag makes Convert.ToInt32 throw.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            var complication = string.Empty;
            var complicationDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            if (!string.IsNullOrEmpty(complicationDefault.ToSafeString()) &&
                    Convert.ToInt32(complicationDefault) == 1)
            {
                complication = COMPVALUE.ToSafeString();
            }
            return complication;
        }

        /// <summary>
        /// Checks the visibility of the fields based on services settings
        /// </summary>
        private void ShowHideControls()
        {
            // The code field shows only when the services flag is the string "1" and the wound
            // care code lookup has more than one entry. Otherwise it is hidden.
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && lookupService.GetLookupFor(LookupStringDeclarations.WOUNDCAREPROCODE).Count() > 1)
            {
                IsWoundCareCodeVisible = true;
            }
            else
            {
                IsWoundCareCodeVisible = false;
            }
        }
    }
}
