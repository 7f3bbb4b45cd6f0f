/*
 * Runs a modal editor for one PR_PRIOR_MEDS row and keeps it in step with its view model. The
 * constructor calls AttachModel once, which loads the lookup lists, fetches the SERVICES row and
 * the PR_PRIOR_MEDS row, hands both to the view model, sets the route and drip state from the
 * incoming row, binds the combo boxes and wires the commands. The Lookups and Tables dictionaries
 * are shared by every later step: combo box getters and setters and the commands all read and
 * write them. Save copies view-model state into the row before persisting it. Cancel compares the
 * row with its original values, and Search writes the chosen medication names back into the row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using log4net;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Edits a single medication row. Each instance is built around one incoming row and one view
    /// model, and shows its dialog through ShowNewWindow.
    /// </summary>
    public class PatientChartPtaMedsController : Framework.Controller
    {
        private readonly PatientChartPtaMedsViewModel patientChartPtaMedsViewModel;
        /// <summary>
        /// Lookup lists keyed by lookup name. The IVOTHERROUTE key is upper-cased so it matches
        /// AddPropertyForComboBox, which upper-cases the name it looks up. That collection is
        /// cleared and refilled in place, so anything holding this instance sees the new contents.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Holds two rows: SERVICES, whose columns switch optional controls on, and PR_PRIOR_MEDS,
        /// the row being edited and saved.
        /// </summary>
        private readonly Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private readonly ILookupService lookupService;
        private readonly IPatientChartMedsIVService patientChartMedsIVService;
        /// <summary>
        /// Incoming row that supplies PRID, MEDSEQ, ROUTE_CODED and DRIP. The edited row is fetched
        /// separately with its keys.
        /// </summary>
        private readonly TableRow patientChartMedsIV;
        private readonly IMessageBoxService messageBoxService;
        private readonly IView parentView;
        /// <summary>
        /// Factory taking the full candidate list and the preselected list, and returning a search
        /// controller for them.
        /// </summary>
        private readonly Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazyPmhxMedsAllergySearchController;
        private ChartDetails chartDetails;
        /// <summary>
        /// Scratch collection that SaveMedsIV uses to hold the single comma-joined medication
        /// string.
        /// </summary>
        private ObservableCollection<object> medDetails = new ObservableCollection<object>();

        public PatientChartPtaMedsController(
                                            PatientChartPtaMedsViewModel patientChartPtaMedsViewModel,
                                            ILookupService lookupService,
                                            IPatientChartMedsIVService patientChartMedsIVService,
                                            IMessageBoxService messageBoxService,
                                            TableRow patientChartMedsIV,
                                            IView parentView,
                                            Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazyPmhxMedsAllergySearchController,
                                            ChartDetails chartDetails
                                            )
        {
            this.patientChartPtaMedsViewModel = patientChartPtaMedsViewModel;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.patientChartMedsIVService = patientChartMedsIVService;
            this.patientChartMedsIV = patientChartMedsIV;
            this.parentView = parentView;
            this.lazyPmhxMedsAllergySearchController = lazyPmhxMedsAllergySearchController;
            this.chartDetails = chartDetails;

            // Everything the commands rely on (tables, lookups, command objects) exists only after
            // this call.
            AttachModel();
        }

        private void AttachModel()
        {
            Lookups[LookupStringDeclarations.PERFORMEDBY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.PERFORMEDBY));
            Lookups[LookupStringDeclarations.OUTCOME] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.OUTCOME));
            Lookups[LookupStringDeclarations.DOSEUNIT] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.DOSEUNIT));
            // Builds the IV list from the IV entries for this PRID. Each entry's Seq serves as
            // both display text and value, so Seq 3 shows "3" and stores 3. Cast throws if the
            // service returns anything that is not PatientChartMedsIV.
            Lookups[LookupStringDeclarations.IVOTHERROUTEMAIN] = new ObservableCollection<object>(patientChartMedsIVService.GetIVDetails(this.patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>()).Cast<PatientChartMedsIV>().Select(m =>
            { return new LookupValue() { Display = m.Seq.ToSafeString(), Value = m.Seq }; }).ToList());
            // Starts empty and is filled below from the route code, so the combo box can point at
            // one fixed collection.
            Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()] = new ObservableCollection<object>();

            Tables[TableStringDeclarations.SERVICES] = patientChartMedsIVService.ServiceDetails;
            // Fetches the edited row by its two keys, PRID and MEDSEQ, taken from the incoming
            // row.
            Tables[TableStringDeclarations.PR_PRIOR_MEDS] = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_PRIOR_MEDS, new Dictionary<string, object>
                                                              {
                                                                  { ColumnStringDeclarations.PRID, patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>()},                                                                  
                                                                  { ColumnStringDeclarations.MEDSEQ, patientChartMedsIV[ColumnStringDeclarations.MEDSEQ].SafeConvert<decimal>()}
                                                              });
            // Rewrites PRID after the fetch. IsRowModified skips PRID, so this write alone never
            // prompts on Cancel.
            Tables[TableStringDeclarations.PR_PRIOR_MEDS][ColumnStringDeclarations.PRID] = this.patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>();

            // Publishes both dictionaries to the view model. The IVOTHERROUTE list is still empty
            // at this point and is filled in place just below.
            Tables.ForEach(t => patientChartPtaMedsViewModel.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => patientChartPtaMedsViewModel.Lookups.AddLookupsProperty(t.Key, t.Value));

            // A control is visible when the SERVICES column converts to 1. Convert.ToInt32 turns a
            // null object into 0, which hides it. A non-numeric string throws.
            Func<string, string, bool> isControlVisble = (t, c) => { return Convert.ToInt32(Tables[t][c]) == 1; };

            #region Set viewModel properties
            // A null route code gets IV# labels here. The chain below still runs on the same
            // value, and the branch it takes decides which list is loaded.
            if (this.patientChartMedsIV["ROUTE_CODED"] == null)
            {
                patientChartPtaMedsViewModel.IVRouteLabel = "IV#";
                patientChartPtaMedsViewModel.IVRouteToggleLabel = "Other Route";
            }

            // Route code 1 loads the IV sequence list and code 2 loads the OTHERROUTE lookup. Save
            // maps these labels back to the same codes.
            if (this.patientChartMedsIV["ROUTE_CODED"].SafeConvert<int>() == 1)
            {
                patientChartPtaMedsViewModel.IVRouteLabel = "IV#";
                patientChartPtaMedsViewModel.IVRouteToggleLabel = "Other Route";
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].Clear();
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].AddRange(Lookups[LookupStringDeclarations.IVOTHERROUTEMAIN]);
            }
            else if (this.patientChartMedsIV["ROUTE_CODED"].SafeConvert<int>() == 2)
            {
                patientChartPtaMedsViewModel.IVRouteLabel = "Other Route";
                patientChartPtaMedsViewModel.IVRouteToggleLabel = "IV#";
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].Clear();
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].AddRange(this.lookupService.GetLookupFor("OTHERROUTE"));
            }
            else
            {
                // Any other code only loads the IV list and sets no labels. Save and Toggle react
                // only to the exact strings "IV#" and "Other Route".
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].AddRange(Lookups[LookupStringDeclarations.IVOTHERROUTEMAIN]);
            }

            // Drip defaults to Yes both when the column is 1 and when it is null. Any other value
            // selects No.
            if (this.patientChartMedsIV["DRIP"].SafeConvert<int>() == 1 || this.patientChartMedsIV["DRIP"] == null)
            {
                patientChartPtaMedsViewModel.IsCheckedYes = true;
            }
            else
            {
                patientChartPtaMedsViewModel.IsCheckedNo = true;
            }

            // Has to come after the tables were added to the view model, because
            // AddPropertyForComboBox finds the table property on model.Tables by name.
            this.AddComboBoxProperty(this.patientChartPtaMedsViewModel);
            #endregion
            #region Deciding whether the Control is visible
            // Each getter re-reads the SERVICES column whenever it is evaluated. The empty setter
            // makes these flags read-only from the view.
            patientChartPtaMedsViewModel.Properties.Property<bool>("IsDoseUnitVisible", () => isControlVisble(TableStringDeclarations.SERVICES, "PR_PRIORS_DOSEUNIT"), s => { });
            patientChartPtaMedsViewModel.Properties.Property<bool>("IsPerformedByVisible", () => isControlVisble(TableStringDeclarations.SERVICES, "PR_PRIORS_PERFBY"), s => { });
            patientChartPtaMedsViewModel.Properties.Property<bool>("IsOutcomeVisible", () => isControlVisble(TableStringDeclarations.SERVICES, "PR_PRIORS_OUTCOME"), s => { });
            #endregion

            patientChartPtaMedsViewModel.MedsIVText = Tables["PR_PRIOR_MEDS"]["MEDICATION"].SafeConvert<string>();

            #region ICommands
            // Each command ignores its parameter and acts on the controller's own state.
            this.patientChartPtaMedsViewModel.SaveCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => SaveCommand());
            this.patientChartPtaMedsViewModel.CancelCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => CancelCommand());
            this.patientChartPtaMedsViewModel.SearchCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => SearchCommand());
            this.patientChartPtaMedsViewModel.ToggleCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => ToggleCommand());
            this.patientChartPtaMedsViewModel.DripCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => DripCommand());
            #endregion
            // This catalogue is what Save and Search match typed text against, by name and
            // ignoring case.
            this.patientChartPtaMedsViewModel.MedsIVSearchDetails = patientChartMedsIVService.MedsIVSearchDetails;
        }      

        /// <summary>
        /// Route labels map back to codes: "IV#" to 1 and "Other Route" to 2. Any other label
        /// leaves ROUTE_CODED unchanged.
        /// </summary>
        private void SaveCommand()
        {
            if (this.patientChartPtaMedsViewModel.IVRouteLabel == "IV#")
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["ROUTE_CODED"] = 1;
            }
            else if (this.patientChartPtaMedsViewModel.IVRouteLabel == "Other Route")
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["ROUTE_CODED"] = 2;
            }

            if (this.patientChartPtaMedsViewModel.IsCheckedYes)
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["DRIP"] = 1;
            }
            if (this.patientChartPtaMedsViewModel.IsCheckedNo)
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["DRIP"] = 0;
            }
            this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["MEDICATION"] = this.patientChartPtaMedsViewModel.MedsIVText;
            // MED_ID is set only when the whole text equals one catalogue name. Joined text such
            // as "A,B" matches no single entry, so it stores 0.
            var selectedMed = this.patientChartPtaMedsViewModel.MedsIVSearchDetails.FirstOrDefault(p => p.Name.Equals(this.patientChartPtaMedsViewModel.MedsIVText, StringComparison.InvariantCultureIgnoreCase));
            if (selectedMed != null)
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["MED_ID"] = selectedMed.Id;
            }
            else
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["MED_ID"] = 0;
            }
            // Sets PRID again from the incoming row just before persisting.
            this.Tables[TableStringDeclarations.PR_PRIOR_MEDS][ColumnStringDeclarations.PRID] = this.patientChartMedsIV[ColumnStringDeclarations.PRID];
                                    
            // Passes the row with its id column, table name and sequence column, then closes the
            // dialog whatever the outcome of the save.
            this.patientChartMedsIVService.SavePatientDetails(this.Tables[TableStringDeclarations.PR_PRIOR_MEDS], ColumnStringDeclarations.SQL_PR_PRIOR_MEDS_ID, TableStringDeclarations.PR_PRIOR_MEDS, ColumnStringDeclarations.MEDSEQ);

            this.patientChartPtaMedsViewModel.Close();
        }

        /// <summary>
        /// Prompts only when IsRowModified reports a change. Yes undoes the edits and closes; No
        /// leaves the dialog open with the edits kept.
        /// </summary>
        private void CancelCommand()
        {
            if (IsRowModified())
            {
                var result = messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel,
                                                     CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No);
                if (result == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_PRIOR_MEDS].RejectChanges();
                    patientChartPtaMedsViewModel.Close();
                }
            }
            else
            {
                patientChartPtaMedsViewModel.Close();
            }
        }

        private void SearchCommand()
        {
            // Snapshot of the full catalogue, handed to the search dialog as its candidates.
            var selectedMed = new ObservableCollection<object>(patientChartPtaMedsViewModel.MedsIVSearchDetails);
            patientChartPtaMedsViewModel.MedsIVDetails = patientChartMedsIVService.GetMedsIVDetails(chartDetails.PRID);
            patientChartPtaMedsViewModel.MedsIVDetails.Clear();
            
            // MedsIVDetails ends up with at most one entry. It is either the catalogue item whose
            // name matches the text ignoring case, or a new item with Id 0 for free text: "custom
            // drug" not in the list becomes {Id 0, Name "custom drug"}.
            if (patientChartPtaMedsViewModel.MedsIVText != null)
            {
                BasePMHXMedsAllergy matchedMed = this.patientChartPtaMedsViewModel.MedsIVSearchDetails.FirstOrDefault(p => p.Name.Equals(this.patientChartPtaMedsViewModel.MedsIVText, StringComparison.InvariantCultureIgnoreCase));                
                if (matchedMed == null && !String.IsNullOrEmpty(patientChartPtaMedsViewModel.MedsIVText))
                {
                    matchedMed = new BasePMHXMedsAllergy() { Id = 0, Name = patientChartPtaMedsViewModel.MedsIVText };
                }
                if (matchedMed != null)
                {
                    patientChartPtaMedsViewModel.MedsIVDetails.Add(matchedMed);
                }
            }

            // The search dialog receives this collection as its preselection, and after it closes
            // the same collection is read back as the user's choice.
            ObservableCollection<object> modifiedRecord = new ObservableCollection<object>(patientChartPtaMedsViewModel.MedsIVDetails);
            object[] records = new object[modifiedRecord.Count];
            modifiedRecord.CopyTo(records, 0);            
            bool? result = lazyPmhxMedsAllergySearchController(selectedMed, modifiedRecord)
                .ShowWindow(parentView, "Medication - Search", false, false, null, true);

            // Only an explicit true result applies the selection. False or null leaves the row
            // untouched.
            if (result.HasValue && result.Value)
            {
                SaveMedsIV(modifiedRecord);
            }
        }

        /// <summary>
        /// Joins the chosen names with commas and no spaces, so "A" and "B" become "A,B" and an
        /// empty selection becomes an empty string. Each item must be a BasePMHXMedsAllergy or the
        /// cast throws.
        /// </summary>
        private void SaveMedsIV(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("PatientChartPtaMedsController-SaveMedsIV"))
            {
                string medication = string.Empty;
                foreach (var item in modifiedRecord)
                {
                    string selectedMed = ((BasePMHXMedsAllergy)item).Name;
                    if (string.IsNullOrEmpty(medication))
                    {
                        medication = selectedMed;
                    }
                    else
                    {
                        medication = medication + "," + selectedMed;
                    }
                }                
                medDetails.Clear();
                medDetails.Add(medication);
                // Reloads the details list from the service, then puts the joined text into both
                // the view model and the MEDICATION column, so Cancel will see the row as
                // modified.
                this.patientChartPtaMedsViewModel.MedsIVDetails = patientChartMedsIVService.GetMedsIVDetails(chartDetails.PRID);
                this.patientChartPtaMedsViewModel.MedsIVText = medDetails[0].SafeConvert<string>();
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["MEDICATION"] = this.patientChartPtaMedsViewModel.MedsIVText;
            }
        }
                
        /// <summary>
        /// Swaps the route mode and refills the shared list in place. When the label is neither
        /// known string, the list is cleared and stays empty.
        /// </summary>
        private void ToggleCommand()
        {
            Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].Clear();
            if (this.patientChartPtaMedsViewModel.IVRouteLabel == "IV#")
            {
                this.patientChartPtaMedsViewModel.IVRouteLabel = "Other Route";
                this.patientChartPtaMedsViewModel.IVRouteToggleLabel = "IV#";
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].AddRange(this.lookupService.GetLookupFor("OTHERROUTE"));
            }
            else if (this.patientChartPtaMedsViewModel.IVRouteLabel == "Other Route")
            {
                this.patientChartPtaMedsViewModel.IVRouteLabel = "IV#";
                this.patientChartPtaMedsViewModel.IVRouteToggleLabel = "Other Route";
                // The IV list is copied from IVOTHERROUTEMAIN, which was loaded once in
                // AttachModel, so toggling back never queries the service again.
                Lookups[LookupStringDeclarations.IVOTHERROUTE.ToUpper()].AddRange(Lookups[LookupStringDeclarations.IVOTHERROUTEMAIN]);
            }
        }

        /// <summary>
        /// Keeps Yes and No exclusive and mirrors the choice into DRIP. If both flags are true, the
        /// first block clears No, the second block is skipped, and Yes wins with DRIP 1.
        /// </summary>
        private void DripCommand()
        {
            if (this.patientChartPtaMedsViewModel.IsCheckedYes)
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["DRIP"] = 1;
                this.patientChartPtaMedsViewModel.IsCheckedNo = false;
            }
            if (this.patientChartPtaMedsViewModel.IsCheckedNo)
            {
                this.Tables[TableStringDeclarations.PR_PRIOR_MEDS]["DRIP"] = 0;
                this.patientChartPtaMedsViewModel.IsCheckedYes = false;
            }
        }

        /// <summary>
        /// Check whether original row is changed or not for every single column.
        /// When opening up the chart, all the rows are populated in respective tables, during which there are no modified changes in the rows, but when some values are selected
        /// the rows are updated and we store the modified changes in a variable.
        /// Hence whenever a column value is changed, the steps we follow is, get the original value from the table using, "GetOriginalValue" and also get the modified values.
        /// 
        /// e.g. ,originalValue = null and modifiedValue is some value, then the generic row is changed.But if the original value = NULL and modified value is also NULL, then we don't consider it as modified
        /// </summary>
        /// <returns></returns>
        private bool IsRowModified()
        {
            // Returns on the first column that differs. Columns whose current value is null, plus
            // DT and PRID, are skipped, so clearing a field to null is not reported as a change.
            // Values are compared as strings.
            object originalValue = null;
            object modifiedValue = null;

            for (int i = 0; i < Tables[TableStringDeclarations.PR_PRIOR_MEDS].PropertyNames.Length; i++)
            {
                originalValue = Tables[TableStringDeclarations.PR_PRIOR_MEDS].GetOriginalValue(Tables[TableStringDeclarations.PR_PRIOR_MEDS].PropertyNames[i]);
                modifiedValue = Tables[TableStringDeclarations.PR_PRIOR_MEDS][Tables[TableStringDeclarations.PR_PRIOR_MEDS].PropertyNames[i]];

                if (modifiedValue != null &&
                    Tables[TableStringDeclarations.PR_PRIOR_MEDS].PropertyNames[i] != ColumnStringDeclarations.DT &&
                    Tables[TableStringDeclarations.PR_PRIOR_MEDS].PropertyNames[i] != ColumnStringDeclarations.PRID)
                {
                    if (originalValue.ToSafeString() != modifiedValue.ToSafeString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Table and lookup names are upper-cased, so the Tables and Lookups keys must be
        /// upper-case too. The table's dynamic model is found among the properties of the tables
        /// model by that name.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            var item = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            var table = item.Getter(tables) as DynamicModel;

            // The getter picks the lookup entry whose Value compares equal to the column and
            // returns null when none does. The setter writes the entry's Value, or null, to the
            // column and raises change events for both the combo property and the column so each
            // binding refreshes.
            table.Property(propertyName, typeof(LookupValue), () =>
            Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(),
            s =>
            {
                Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;

                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// Add as many control for the ComboboxProperty
        /// </summary>
        /// <param name="model"></param>
        private void AddComboBoxProperty(PatientChartPtaMedsViewModel model)
        {
            // Binds four combo boxes on the edited row. The last one ties the ROUTE column to the
            // IVOTHERROUTE list, so the selected route is resolved against whichever list Toggle
            // loaded last.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PRIOR_MEDS, PropertyStringDeclarations.PERFORMEDBYVALUE, LookupStringDeclarations.PERFORMEDBY, ColumnStringDeclarations.PERFORMED_BY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PRIOR_MEDS, PropertyStringDeclarations.OUTCOMEVALUE, LookupStringDeclarations.OUTCOME, ColumnStringDeclarations.OUTCOME);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PRIOR_MEDS, PropertyStringDeclarations.DOSEUNITVALUE, LookupStringDeclarations.DOSEUNIT, ColumnStringDeclarations.DOSEUNIT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PRIOR_MEDS, PropertyStringDeclarations.IVOTHERROUTEVALUE, LookupStringDeclarations.IVOTHERROUTE, "ROUTE");
        }

        /// <summary>
        /// Sets the title and chart model before showing the dialog. Returns true only when the
        /// dialog result is true.
        /// </summary>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle, ChartViewModel chartModel)
        {
            patientChartPtaMedsViewModel.DisplayTitle = chartTitle;
            patientChartPtaMedsViewModel.ChartModel = chartModel;
            var dialogResult = this.patientChartPtaMedsViewModel.ShowDialog(parentWindow);
            if (dialogResult.Value)
            {
                return true;
            }
            return false;
        }
    }
}
