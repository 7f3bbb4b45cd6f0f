/*
 * Keeps the vitals chart consistent when a pertinent negative is chosen for a Glasgow Coma Scale
 * part, the GCS total, APGAR or either blood pressure reading. Each such handler reads the chosen
 * lookup, turns off the matching input flag on the basic or advanced vitals view model while one
 * is set, and clears the dependent PR_VITALS values. When nothing is chosen and all four GCS flags
 * are on, the GCS score is rebuilt from the eye, verbal and motor columns. The same partial class
 * also recalculates MAP, fills in the BP method, runs highlight checks in the background whenever
 * a table changes, and creates, caches and wires up procedure view models on demand.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;

#endregion

namespace telviRo.Application.Controllers
{
    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        #region Code dependent on BPMethod 

        /// <summary>
        /// GCSEPropertyChanged
        /// Called to Analyse GCSE propertychange
        /// </summary>
        private void OnGCSEProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The pertinent negative for the eye part lives in its own PR_NEGATIVE_GCSE table,
            // apart from the vitals row. Its safe string being empty means no pertinent negative
            // is chosen, and that is the test used on the next three lines.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_GCSE).GetValue<LookupValue>("GCSEPRTINENTVALUE");
            var basicModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            // The flag is the inverse of "a pertinent negative is chosen": an empty lookup turns
            // eye entry on, and any chosen value turns it off.
            basicModel.IsGCSEEnable = string.IsNullOrEmpty(lookup.ToSafeString());
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                // With eye entry off, both the below and above eye values are cleared and
                // GCS_SCORE becomes an empty decimal?, so no score is left standing on a part that
                // is no longer entered.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("GCSEBELOWVALUE",null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("GCSEABOVEVALUE",null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, new decimal?());
                // When the total is still enterable, its own pertinent negative is set to the
                // TOTGCSPERTINENT lookup whose value string equals NOTAPPLICABLEVALUE.
                // FirstOrDefault gives null if no lookup matches, and then null is what gets
                // written.
                if (basicModel.IsTOTGCSEnable)
                {
                    var filteredValue = Lookups["TOTGCSPERTINENT"].Where(l => (l as LookupValue).Value.ToSafeString() == NOTAPPLICABLEVALUE).FirstOrDefault();
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE).SetValue("TOTGCSPRTINENTVALUE", filteredValue as LookupValue);
                }
            }
            else if (basicModel.IsGCSEEnable && basicModel.IsGCSMEnable && basicModel.IsGCSVEnable && basicModel.IsTOTGCSEnable)
            {
                // This branch runs only when no eye pertinent negative is chosen. The score is
                // recomputed only if eye, motor, verbal and total entry are all enabled; if any
                // one is off, GCS_SCORE keeps whatever value it already had.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, calculateGCSScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_E], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_V],
                                                            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_M]));
            }
        }

        /// <summary>
        /// GCSVPropertyChanged
        /// Called to Analyse GCSV propertychange
        /// </summary>
        private void OnGCSVProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // Same flow as the eye handler, but for the verbal part: it reads PR_NEGATIVE_GCSV and
            // drives IsGCSVEnable.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_GCSV).GetValue<LookupValue>("GCSVPRTINENTVALUE");
            var basicModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            basicModel.IsGCSVEnable = string.IsNullOrEmpty(lookup.ToSafeString());
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                // A chosen verbal pertinent negative clears only the verbal below/above values and
                // the shared GCS_SCORE. The eye and motor values stay untouched.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("GCSVBELOWVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("GCSVABOVEVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, new decimal?());
                if (basicModel.IsTOTGCSEnable)
                {
                    var filteredValue = Lookups["TOTGCSPERTINENT"].Where(l => (l as LookupValue).Value.ToSafeString() == NOTAPPLICABLEVALUE).FirstOrDefault();
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE).SetValue("TOTGCSPRTINENTVALUE", filteredValue as LookupValue);
                }
            }
            else if (basicModel.IsGCSEEnable && basicModel.IsGCSMEnable && basicModel.IsGCSVEnable && basicModel.IsTOTGCSEnable)
            {
                // The calculateGCSScore arguments are always in eye, verbal, motor order,
                // whichever part triggered the recalculation.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, calculateGCSScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_E], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_V],
                                                             Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_M]));
            }
        }

        /// <summary>
        /// GCSMPropertyChanged
        /// Called to Analyse GCSM propertychange
        /// </summary>
        private void OnGCSMProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // Motor version of the same pattern: it reads PR_NEGATIVE_GCSM and drives
            // IsGCSMEnable.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_GCSM).GetValue<LookupValue>("GCSMPRTINENTVALUE");
            var basicModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            basicModel.IsGCSMEnable = string.IsNullOrEmpty(lookup.ToSafeString());
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                // A chosen motor pertinent negative clears the motor below/above values, and the
                // total pertinent negative is then set to not applicable exactly as in the eye and
                // verbal handlers.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("GCSMBELOWVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("GCSMABOVEVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, new decimal?());
                if (basicModel.IsTOTGCSEnable)
                {
                    var filteredValue = Lookups["TOTGCSPERTINENT"].Where(l => (l as LookupValue).Value.ToSafeString() == NOTAPPLICABLEVALUE).FirstOrDefault();
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE).SetValue("TOTGCSPRTINENTVALUE", filteredValue as LookupValue);
                }
            }
            else if (basicModel.IsGCSEEnable && basicModel.IsGCSMEnable && basicModel.IsGCSVEnable && basicModel.IsTOTGCSEnable)
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, calculateGCSScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_E], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_V],
                                                            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_M]));
            }
        }

        /// <summary>
        /// TOTGCSSCORPropertyChanged
        /// Called to Analyse TOTGCSSCOR propertychange
        /// </summary>
        private void OnTOTGCSSCORProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The total's pertinent negative controls IsTOTGCSEnable. Unlike the part handlers,
            // choosing one here clears only GCS_SCORE; the eye, verbal and motor values are left
            // as they are.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE).GetValue<LookupValue>("TOTGCSPRTINENTVALUE");
            var basicModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            basicModel.IsTOTGCSEnable = string.IsNullOrEmpty(lookup.ToSafeString());
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, new decimal?());
            }
            else if (basicModel.IsGCSEEnable && basicModel.IsGCSMEnable && basicModel.IsGCSVEnable && basicModel.IsTOTGCSEnable)
            {
                // Clearing the total pertinent negative can bring the score back. If all three
                // part flags are still on, the score is recomputed at once from the current column
                // values.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, calculateGCSScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_E], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_V],
                                                            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_M]));
            }
        }

        /// <summary>
        /// OnAPGARProprtyChanged
        /// Called to Analyse OnAPGAR propertychange
        /// </summary>
        private void OnAPGARProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The APGAR pertinent negative is kept in PR_NEGATIVE_APGAR and drives IsAPGAREnable
            // on the advanced vitals view model, not the basic one.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_APGAR).GetValue<LookupValue>("APGARPRTINENTVALUE");
            var vitalModel = ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel;
            vitalModel.IsAPGAREnable = string.IsNullOrEmpty(lookup.ToSafeString());
            // APGAR has no recalculation branch. Clearing the pertinent negative only re-enables
            // entry, and the cleared values stay empty until they are entered again.
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, new decimal?());
                // Choosing an APGAR pertinent negative wipes all five component lookups and sets
                // APGARTOTAL to an empty decimal?, so no partial APGAR stays on the chart.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("APPEARANCEVALUE",null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("PULSEVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("IRRITABILITYVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("ACTIVITYVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("RESPIRATIONVALUE", null);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("APGARTOTAL", new decimal?());
            }
        }

        /// <summary>
        /// OnBPSProprtyChanged
        /// Called to Analyse OnBPS propertychange
        /// </summary>
        private void OnBPSProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The systolic pertinent negative drives IsBPSEnable. When one is chosen, VS_BPS is
            // set to a null string.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_BPS).GetValue<LookupValue>("BPSPERTINENTVALUE");
            var vitalModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            vitalModel.IsBPSEnable = string.IsNullOrEmpty(lookup.ToSafeString());
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<string>("VS_BPS", null);
            }
        }

        /// <summary>
        /// OnBPDProprtyChanged
        /// Called to Analyse OnBPD propertychange
        /// </summary>
        private void OnBPDProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // Diastolic twin of the systolic handler: PR_NEGATIVE_BPD drives IsBPDEnable, and a
            // chosen value clears VS_BPD.
            var lookup = Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_BPD).GetValue<LookupValue>("BPDPERTINENTVALUE");
            var vitalModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            vitalModel.IsBPDEnable = string.IsNullOrEmpty(lookup.ToSafeString());
            if (!string.IsNullOrEmpty(lookup.ToSafeString()))
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<string>("VS_BPD", null);
            }
        }

        /// <summary>
        /// OnBPSystolicPropertyChanged
        /// Called to Analyse BP propertychange
        /// </summary>
        private void OnBPSystolicPropertyChanged(object source, PropertyChangedEventArgs args)
        {            
            var viewModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            // MAP is recomputed from VS_BPS and VS_BPD only while the view model's MAP still
            // equals the value this controller last wrote into strMap. If the MAP shown now
            // differs from that value, it is left as it is.
            if(strMap.Equals(viewModel.MAP))
            {
                viewModel.MAP = calculateMAP(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPS],
                                   Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPD]);
                // Storing the new result in strMap keeps the guard above in step, so the next
                // blood pressure change can recalculate again.
                strMap = viewModel.MAP;
            }
            // The BP method is only touched when the changed property is the diastolic column. A
            // systolic change goes no further than the MAP check.
            if (args.PropertyName.Equals(ColumnStringDeclarations.VS_BPD))
            {
                LookupValue bpmethodValue = null;
                // When the diastolic value's string is exactly "P", the BPMETHOD lookup whose
                // value compares to 3165 is chosen. For any other diastolic value, bpmethodValue
                // stays null and BPMETHODVALUE is cleared.
                if (Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPD].ToSafeString().Equals("P"))
                {
                    bpmethodValue = (Lookups["BPMETHOD"].FirstOrDefault(l => (l as LookupValue).Value.Compare(3165))) as LookupValue;
                }
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("BPMETHODVALUE", bpmethodValue);
            }
        }

        /// <summary>
        /// OnGCSPropertyChanged
        /// Called to Analyse GCS propertychange
        /// </summary>
        private void OnGCSPropertyChanged(object source, PropertyChangedEventArgs args)
        {
            // This is the plain recalculation path for a GCS column change. Unlike the pertinent
            // handlers it checks only IsTOTGCSEnable, not the three part flags, before it rewrites
            // GCS_SCORE.
            var vitalModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            if (vitalModel.IsTOTGCSEnable)
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(ColumnStringDeclarations.GCS_SCORE, calculateGCSScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_E], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_V],
                                                                    Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_M]));
            }
        }
        #endregion
        #region Analyse and Highlight method
        /// <summary>
        /// OnPropertyChanged
        /// Called to Analyse  propertychange
        /// </summary>
        private void OnTablePropertyChanged(object source, PropertyChangedEventArgs args)
        {
            // The highlight check runs on a task started with Task.Factory.StartNew, so the
            // property-change notification returns without waiting for it. Highlighting happens
            // only when a chart model exists and CanInvokeHighlight accepts this source, change
            // and the shared properties.
            Task.Factory.StartNew(() =>
            {
                if (Model.ChartModel != null && Model.ChartModel.CanInvokeHighlight(source, args, properties))
                {
                    Model.ChartModel.OnChangeHighlightProperty(properties, source as TableRow);
                }
            });
        }
        #endregion
        #region Procedure Event

        #region Local method
        /// <summary>
        /// GetProcedureViewModel
        /// </summary>
        private object GetProcedureViewModel(string procedure)
        {

            // Every call writes a chart audit entry, whether or not the procedure has a view
            // model.
            object model = null;
              audit.AddChartAuditLog("User selected " + procedure + " procedure");
            // Keyboard and remove-procedure visibility change only when a view model is registered
            // under this name. Otherwise both flags keep their previous values and model stays
            // null.
            if (ViewModels.ContainsKey(procedure))
            {
                Model.IsKeyboardVisible = true;
                Model.IsRemoveProcedureVisible = false;
                model = ViewModels[procedure];
            }
            (model as BaseViewModel).ChartModel = Model.ChartModel;
            return model;
        }
        /// <summary>
        /// GetSelectedProcedureViewModel
        /// </summary>
        private object GetSelectedProcedureViewModel(string selectedProcedureName)
        {
            // The audit entry and the button title are set before the lookup, so both show the
            // name the user picked.
            audit.AddChartAuditLog("User selected " + selectedProcedureName+" procedure");
            SetButtonTitle(selectedProcedureName);

            // ProcedureViewModels maps the display name to a view model key. That key is what gets
            // compared against ViewModelsResource.Procedures and used to index ViewModels.
            var selectedProcedure = ProcedureViewModels[selectedProcedureName];
            Model.IsKeyboardVisible = selectedProcedure.Equals(ViewModelsResource.Procedures) ? false : true;
            // The remove button shows only for a specific procedure when
            // chartDetails.SelectedProcedure is empty. For example, the Procedures list hides it,
            // and so does any procedure while a selected procedure is already recorded.
            Model.IsRemoveProcedureVisible = (selectedProcedure.Equals(ViewModelsResource.Procedures) ? false : chartDetails.SelectedProcedure.ToSafeString().Length > 0 ? false : true);

            // View models are built on first selection and cached in ViewModels, so picking the
            // same procedure again reuses the same instance and the data already in it.
            if (!ViewModels.ContainsKey(selectedProcedure))
            {
                ViewModels[selectedProcedure] =
                    this.CreateViewModelForSelectedProcedure(selectedProcedure);
            }

            return this.ViewModels[selectedProcedure];
        }
        /// <summary>
        /// CreateViewModelForSelectedProcedure
        /// </summary>
        private BaseViewModel CreateViewModelForSelectedProcedure(string selectedProcedure)
        {
            BaseViewModel procedureBased = null;

            // The key is matched against each case label as an exact string. Most constructors
            // take the lookup service, the vital service and the chart details; labs, medication,
            // pertinent medications, ventilator and critical care also receive extra services,
            // controllers, the view or the vitals row.
            switch (selectedProcedure)
            {
                case "ProcedureAirwayViewModel":
                    {
                        procedureBased = new ProcedureAirwayViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureCardiacViewModel":
                    {
                        procedureBased = new ProcedureCardiacViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureChildBirthViewModel":
                    {
                        procedureBased = new ProcedureChildBirthViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureDrainViewModel":
                    {
                        procedureBased = new ProcedureDrainViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureExtricationViewModel":
                    {
                        procedureBased = new ProcedureExtricationViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureHospitalNotificationViewModel":
                    {
                        procedureBased = new ProcedureHospitalNotificationViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureIntubationViewModel":
                    {
                        procedureBased = new ProcedureIntubationViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureIVViewModel":
                    {
                        procedureBased = new ProcedureIVViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureLabsViewModel":
                    {
                        procedureBased = new ProcedureLabsViewModel(LookupService, vitalService, chartDetails,
                                                                messageBoxService, standardLayoutService,
                                                                                lazyStandardLayoutController, Model.View);
                        break;
                    }
                case "ProcedureMedicalConsultViewModel":
                    {
                        procedureBased = new ProcedureMedicalConsultViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureMedicationViewModel":
                    {
                        var viewModel = new ProcedureMedicationViewModel(LookupService, vitalService, chartDetails, messageBoxService);
                        // The medication view model's toolbox request is subscribed here, so it
                        // reaches the controller's own ToolboxOpen event tagged "Medication".
                        viewModel.ToolboxOpen+=new ProcedureMedicationViewModel.ToolboxEventHandler(medicationModel_ToolboxOpen);
                        procedureBased = viewModel;
                        break;
                    }
                case "ProcedurePertinentMedicationsViewModel":
                    {
                        procedureBased = new ProcedurePertinentMedicationsViewModel(LookupService, vitalService, chartDetails, messageBoxService);
                        break;
                    }
                case "ProcedureImmobilizationViewModel":
                    {
                        procedureBased = new ProcedureImmobilizationViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProceduresRescueViewModel":
                    {
                        procedureBased = new ProceduresRescueViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureTitrateViewModel":
                    {
                        var viewModel = new ProcedureTitrateViewModel(LookupService, vitalService, chartDetails);
                        // Titrate requests pass through titrateModel_ToolboxOpenEvent, which
                        // raises the controller's ToolboxOpen tagged "Titrate".
                        viewModel.ToolboxOpenEvent+=new ProcedureTitrateViewModel.ToolboxEventHandler(titrateModel_ToolboxOpenEvent);
                        procedureBased = viewModel;
                        break;
                    }
                case "ProcedureVentilatorViewModel":
                    {
                        procedureBased = new ProcedureVentilatorViewModel(LookupService, vitalService, chartDetails,
                                                                          Tables[TableStringDeclarations.PR_VITALS]);
                        break;
                    }
                case "ProcedureWoundCareViewModel":
                    {
                        procedureBased = new ProcedureWoundCareViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureOperationViewModel":
                    {
                        procedureBased = new ProcedureOperationViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureCriticalCareViewModel":
                    {
                        procedureBased = new ProcedureCriticalCareViewModel(LookupService, vitalService, chartDetails,
                                                                            lazyIabpMaintenanceController, Model.View);
                        break;
                    }
                case "ProcedurePertinentViewModel":
                    {
                        procedureBased = new ProcedurePertinentViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
                case "ProcedureBloodAdministrationViewModel":
                    {
                        procedureBased = new ProcedureBloodAdministrationViewModel(LookupService, vitalService, chartDetails);
                        break;
                    }
            }
            // The new view model shares the controller's chart model, and every table it lists in
            // TablesRequired gets the background highlight handler.
            procedureBased.ChartModel = Model.ChartModel;
            (procedureBased as ProcedureBaseViewModel).TablesRequired.ForEach(t =>
            {
                // Removing the weak listener before adding it keeps each table to one
                // OnTablePropertyChanged subscription, even when the same table is wired more than
                // once.
                RemoveWeakEventListener(t.Value, OnTablePropertyChanged);
                AddWeakEventListener(t.Value, OnTablePropertyChanged);
            });
            return procedureBased;
        }
        /// <summary>
        /// titrateModel_ToolboxOpenEvent
        /// </summary>
        void titrateModel_ToolboxOpenEvent(object sender)
        {
            // The null check guards against raising ToolboxOpen when nothing has subscribed to it.
            if (ToolboxOpen!=null)
            {
                ToolboxOpen("Titrate");
            }
        }
        /// <summary>
        /// medicationModel_ToolboxOpen
        /// </summary>
        void medicationModel_ToolboxOpen(object sender)
        {
            if (ToolboxOpen != null)
            {
                ToolboxOpen("Medication");
            }
            
        }
        #endregion
        #region Global method
        /// <summary>
        /// Get Procedure DATA
        /// </summary>
        protected override void GetSelectedProcedureData()
        {
            // Every table in Tables is rewired with the remove-then-add pair, so calling this
            // again does not stack duplicate highlight handlers.
            Tables.ForEach(t =>
            {
                RemoveWeakEventListener(t.Value, OnTablePropertyChanged);
                AddWeakEventListener(t.Value, OnTablePropertyChanged);
            });
        }
        #endregion
        /// <summary>
        /// Set Button Title
        /// </summary>
        private void SetButtonTitle(string selectedProcedureName)
        {
            // An empty or null name resets the title to StringDeclarations.Procedures, and any
            // other name is appended. For example, "Airway" gives "Procedures - Airway".
            Model.ProcedureButtonTitle = string.IsNullOrEmpty(selectedProcedureName)
                                      ? StringDeclarations.Procedures
                                      : "Procedures - " + selectedProcedureName;
        }
        #endregion
    }
}
