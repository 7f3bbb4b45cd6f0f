/*
 * Prepares the vitals screen: it passes the vitals and procedures tables to the chart model's
 * highlight callback, caches the selected procedure name, then binds lookup-backed combo-box and
 * multi-select properties to table columns and listens for changes on those columns. When the
 * model's negative-entry flag is set, it also binds one table per vital, listens on each table's
 * CODE column, and turns off a vital's input on the basic or advanced vitals view model wherever a
 * negative value is already stored. It then passes the VS_BPS and VS_BPD values to calculateMAP
 * and keeps the result in strMap, restores the room-air flag, and binds the advanced-vital
 * lookups. Last, it focuses either procedures or basic vitals and runs the matching command,
 * depending on whether a procedure is selected.
 */
using System;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;


namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Controller class for Vitals Pressenter
    /// </summary>
    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        /// <summary>
        /// Order matters here: the enable flags below read properties back under the names the
        /// AddPropertyForComboBox calls register earlier, and the closing command runs only after
        /// every property and listener is in place.
        /// </summary>
        protected override void PerformSpecificAction()
        {
            // The controller's properties go to the chart model's highlight callback twice, first
            // with the vitals table and then with the procedures table; Invoke is called directly,
            // so OnChangeHighlightProperty must already be assigned or a NullReferenceException is
            // thrown.
            Model.ChartModel.OnChangeHighlightProperty.Invoke(this.properties, this.Tables[TableStringDeclarations.PR_VITALS]);
            Model.ChartModel.OnChangeHighlightProperty.Invoke(this.properties, this.Tables[TableStringDeclarations.PR_PROCEDURES]);            
            // The cached name is used three ways: it labels the button, it decides which command
            // runs at the end, and it is that command's parameter.
            this.selectedProcedureName = this.chartDetails.SelectedProcedure.ToSafeString();
            this.SetButtonTitle(this.selectedProcedureName);
            // Assigns this controller's lookups to CommentGenerator, so comment generation that
            // runs later uses this screen's lookup lists.
            CommentGenerator.Lookups = this.Lookups;

            #region Properties
            // Each multi-select call takes the table set, a child table, the name of the property
            // to create, the lookup that supplies the choices and the key column; the rhythm table
            // keys on RHY_ID, while the ECG method and GCS qualifier tables key on ID.
            this.AddPropertyForMultipleSelection(this.Model.Tables, TableStringDeclarations.PR_VITALS_ECGMETHOD,
               "ECGMETHODVALUE", LookupStringDeclarations.ECGMETHOD, ColumnStringDeclarations.ID);
            this.AddPropertyForMultipleSelection(this.Model.Tables, TableStringDeclarations.PR_GCS_QUALIFIER,
               "QUALIFIERVALUE", LookupStringDeclarations.QUALIFIER, ColumnStringDeclarations.ID);
            this.AddPropertyForMultipleSelection(this.Model.Tables, TableStringDeclarations.PR_VITALS_RHYTHM,
               "RHYTHMVALUE", LookupStringDeclarations.RHYTHM, ColumnStringDeclarations.RHY_ID);

            // Each combo-box call binds a named property to a lookup and stores the chosen value
            // in the given vitals column; for example, HRMETHODVALUE draws its choices from the
            // HRMETHOD lookup and writes HR_METHOD.
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "HRMETHODVALUE", LookupStringDeclarations.HRMETHOD, ColumnStringDeclarations.HR_METHOD);
            // This call uses a five-argument form: it passes the protocol lookup name in both the
            // lookup position and the column position, plus an empty string as the last argument.
            this.AddPropertyForComboBox(this.Model.Tables,TableStringDeclarations.PR_VITALS,
                "PROTOCOLVALUE", LookupStringDeclarations.PROTOCOL,LookupStringDeclarations.PROTOCOL,string.Empty);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "ASSESSEDBYVALUE", LookupStringDeclarations.ASSOCIATEDUSER, ColumnStringDeclarations.ASSESSED_BY);
             this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "REGULARITYVALUE", LookupStringDeclarations.REGULARITY, ColumnStringDeclarations.VS_PULSE_RHY);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "BPMETHODVALUE", LookupStringDeclarations.BPMETHOD, ColumnStringDeclarations.BP_METHOD);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "EFFORTVALUE", LookupStringDeclarations.EFFORT, ColumnStringDeclarations.VS_RESP_EFFORT);
            // Each GCS component is bound twice, as an ABOVE and a BELOW property with separate
            // lookups, and both properties share one column (GCS_E, GCS_M or GCS_V), so a choice
            // made through either one lands in the same stored value.
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "GCSEABOVEVALUE", LookupStringDeclarations.GCSEABOVE, ColumnStringDeclarations.GCS_E);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "GCSEBELOWVALUE", LookupStringDeclarations.GCSEBELOW, ColumnStringDeclarations.GCS_E);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "GCSMABOVEVALUE", LookupStringDeclarations.GCSMABOVE, ColumnStringDeclarations.GCS_M);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "GCSMBELOWVALUE", LookupStringDeclarations.GCSMBELOW, ColumnStringDeclarations.GCS_M);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "GCSVABOVEVALUE", LookupStringDeclarations.GCSVABOVE, ColumnStringDeclarations.GCS_V);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "GCSVBELOWVALUE", LookupStringDeclarations.GCSVBELOW, ColumnStringDeclarations.GCS_V);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS, 
                "ECGTYPEVALUE", LookupStringDeclarations.ECGTYPE, ColumnStringDeclarations.VS_ECGTYPE);
            // The negative tables are bound only when the model's flag is set; each one stores its
            // choice in its CODE column. The listeners and enable flags further down check the
            // same flag, so all three stay consistent.
            if (this.Model.IsPRNEGATIVEApplied)
            {
               
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_HR,
                    "HRPERTINENTVALUE", LookupStringDeclarations.HRPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_RHYTHEM,
                    "RHYTHEMPERTINENTVALUE", LookupStringDeclarations.RHYTHEMPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_SAO2,
                    "SAO2PERTINENTVALUE", LookupStringDeclarations.SAO2PERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_ETCO2,
                    "ETCO2PERTINENTVALUE", LookupStringDeclarations.ETCO2PERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_RESP,
                    "RESPPERTINENTVALUE", LookupStringDeclarations.RESPPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_GLU,
                    "GLUPERTINENTVALUE", LookupStringDeclarations.GLUPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_TEMP,
                    "TEMPPERTINENTVALUE", LookupStringDeclarations.TEMPPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_BPS,
                    "BPSPERTINENTVALUE", LookupStringDeclarations.BPSPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_BPD,
                    "BPDPERTINENTVALUE", LookupStringDeclarations.BPDPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_CO,
                    "COPERTINENTVALUE", LookupStringDeclarations.COPERTINENT, ColumnStringDeclarations.CODE);
                // The GCS, total-GCS and APGAR property names are spelled PRTINENT while their
                // lookups are spelled PERTINENT; the later GetValue calls use the PRTINENT names,
                // so any rename must change both places.
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_GCSE,
                    "GCSEPRTINENTVALUE", LookupStringDeclarations.GCSEPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_GCSV,
                    "GCSVPRTINENTVALUE", LookupStringDeclarations.GCSVPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_GCSM,
                    "GCSMPRTINENTVALUE", LookupStringDeclarations.GCSMPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_PAIN,
                    "PAINPERTINENTVALUE", LookupStringDeclarations.PAINPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_RTS,
                    "RTSPERTINENTVALUE", LookupStringDeclarations.RTSPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE,
                    "TOTGCSPRTINENTVALUE", LookupStringDeclarations.TOTGCSPERTINENT, ColumnStringDeclarations.CODE);
                this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_NEGATIVE_APGAR,
                    "APGARPRTINENTVALUE", LookupStringDeclarations.APGARPERTINENT, ColumnStringDeclarations.CODE);
            }
            // PAINVALUE is registered on every run, whatever the negative flag is set to.
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "PAINVALUE", LookupStringDeclarations.PAIN, ColumnStringDeclarations.PAIN);
            #endregion
            
            #region Event Listeners
            // Each listener calls its handler when that column of the vitals table changes.
            // OnBPSystolicPropertyChanged is registered for both VS_BPS and VS_BPD, and a single
            // OnGCSPropertyChanged handler serves all three GCS columns.
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnBPSystolicPropertyChanged, ColumnStringDeclarations.VS_BPS);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnBPSystolicPropertyChanged, ColumnStringDeclarations.VS_BPD);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnGCSPropertyChanged, ColumnStringDeclarations.GCS_E);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnGCSPropertyChanged, ColumnStringDeclarations.GCS_M);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnGCSPropertyChanged, ColumnStringDeclarations.GCS_V);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnBasicVitalProprtyChanged, ColumnStringDeclarations.RHY_ID);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnPainProprtyChanged, ColumnStringDeclarations.PAIN);
            
            
            
            // These listeners carry negative choices made after setup to the per-vital handlers;
            // the enable flags set below cover only the values already stored when this method
            // runs.
            if (this.Model.IsPRNEGATIVEApplied)
            {
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_HR], this.OnHRProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_RHYTHEM], this.OnRhythmProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_BPS], this.OnBPSProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_BPD], this.OnBPDProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_RESP], this.OnRESPProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_GLU], this.OnGLUPProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_SAO2], this.OnSAO2ProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_CO], this.OnCOProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_ETCO2], this.OnETCO2ProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_GCSE], this.OnGCSEProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_GCSV], this.OnGCSVProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_GCSM], this.OnGCSMProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_TEMP], this.OnTEMPProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_PAIN], this.OnPAINProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_RTS], this.OnRTSProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE], this.OnTOTGCSSCORProprtyChanged, ColumnStringDeclarations.CODE);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_NEGATIVE_APGAR], this.OnAPGARProprtyChanged, ColumnStringDeclarations.CODE);
                
                // The BasicVitals entry is expected to be a BasicVitalsViewModel; for any other
                // type the as-cast returns null and the assignments that follow throw.
                BasicVitalsViewModel basicVitalsViewModel = this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
                basicVitalsViewModel.IsPRNEGATIVEApplied = this.Model.IsPRNEGATIVEApplied;
                // Each read-then-assign pair takes a negative table's lookup property and disables
                // the matching input when it is non-empty. For example, a stored rhythm negative
                // makes IsCardiacRhythmEnable false, while an empty one makes it true.
                var rhythem = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_RHYTHEM).GetValue<LookupValue>("RHYTHEMPERTINENTVALUE");
                basicVitalsViewModel.IsCardiacRhythmEnable = !string.IsNullOrEmpty(rhythem.ToSafeString()) ? false : true;
                var bpspert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_BPS).GetValue<LookupValue>("BPSPERTINENTVALUE");
                basicVitalsViewModel.IsBPSEnable = !string.IsNullOrEmpty(bpspert.ToSafeString()) ? false : true;
                var bpdpert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_BPD).GetValue<LookupValue>("BPDPERTINENTVALUE");
                basicVitalsViewModel.IsBPDEnable = !string.IsNullOrEmpty(bpdpert.ToSafeString()) ? false : true;
                var hrpert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_HR).GetValue<LookupValue>("HRPERTINENTVALUE");
                basicVitalsViewModel.IsHREnable = !string.IsNullOrEmpty(hrpert.ToSafeString()) ? false : true;
                var respert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_RESP).GetValue<LookupValue>("RESPPERTINENTVALUE");
                basicVitalsViewModel.IsRESPEnable = !string.IsNullOrEmpty(respert.ToSafeString()) ? false : true;
                var glupert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_GLU).GetValue<LookupValue>("GLUPERTINENTVALUE");
                basicVitalsViewModel.IsGLUEnable = !string.IsNullOrEmpty(glupert.ToSafeString()) ? false : true;
                var sao2pert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_SAO2).GetValue<LookupValue>("SAO2PERTINENTVALUE");
                basicVitalsViewModel.IsSAO2Enable = !string.IsNullOrEmpty(sao2pert.ToSafeString()) ? false : true;

                // The CO, ETCO2, temperature and APGAR flags go to the advanced view model. The
                // GCS, pain, RTS and total-GCS flags go to the basic one, even though they are set
                // in between the advanced ones.
                AdvancedVitalsViewModel advancedVitalsViewModel = this.ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel;
                advancedVitalsViewModel.IsPRNEGATIVEApplied = this.Model.IsPRNEGATIVEApplied;
                var copert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_CO).GetValue<LookupValue>("COPERTINENTVALUE");
                advancedVitalsViewModel.IsCOEnable = !string.IsNullOrEmpty(copert.ToSafeString()) ? false : true;
                var etco2pert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_ETCO2).GetValue<LookupValue>("ETCO2PERTINENTVALUE");
                advancedVitalsViewModel.IsETCO2Enable = !string.IsNullOrEmpty(etco2pert.ToSafeString()) ? false : true;
                // Although it sits among the advanced-vitals reads, this flag and the GCSV and
                // GCSM flags are set on basicVitalsViewModel.
                var gcsepert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_GCSE).GetValue<LookupValue>("GCSEPRTINENTVALUE");
                basicVitalsViewModel.IsGCSEEnable = !string.IsNullOrEmpty(gcsepert.ToSafeString()) ? false : true;
                var gcsvpert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_GCSV).GetValue<LookupValue>("GCSVPRTINENTVALUE");
                basicVitalsViewModel.IsGCSVEnable = !string.IsNullOrEmpty(gcsvpert.ToSafeString()) ? false : true;
                var gcsmpert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_GCSM).GetValue<LookupValue>("GCSMPRTINENTVALUE");
                basicVitalsViewModel.IsGCSMEnable = !string.IsNullOrEmpty(gcsmpert.ToSafeString()) ? false : true;
                var temppert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_TEMP).GetValue<LookupValue>("TEMPPERTINENTVALUE");
                advancedVitalsViewModel.IsTEMPEnable=!string.IsNullOrEmpty(temppert.ToSafeString()) ? false : true;
                var painpert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_PAIN).GetValue<LookupValue>("PAINPERTINENTVALUE");
                basicVitalsViewModel.IsPAINEnable = !string.IsNullOrEmpty(painpert.ToSafeString()) ? false : true;
                var rtspert = this.Model.Tables.GetValue<DynamicModel>
                   (TableStringDeclarations.PR_NEGATIVE_RTS).GetValue<LookupValue>("RTSPERTINENTVALUE");
                basicVitalsViewModel.IsRTSENABLE = !string.IsNullOrEmpty(rtspert.ToSafeString()) ? false : true;
                var totgcspert = this.Model.Tables.GetValue<DynamicModel>
                    (TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE).GetValue<LookupValue>("TOTGCSPRTINENTVALUE");
                basicVitalsViewModel.IsTOTGCSEnable = !string.IsNullOrEmpty(totgcspert.ToSafeString()) ? false : true;
                var apgarpert = this.Model.Tables.GetValue<DynamicModel>
                     (TableStringDeclarations.PR_NEGATIVE_APGAR).GetValue<LookupValue>("APGARPRTINENTVALUE");
                advancedVitalsViewModel.IsAPGAREnable = !string.IsNullOrEmpty(apgarpert.ToSafeString()) ? false : true;
                // The stored GCS_SCORE is cleared to null if any of the three GCS components or
                // the total GCS has a negative value. For example, with only a GCSE negative,
                // IsGCSEEnable is false, the condition holds and the score is cleared; with no GCS
                // negatives the score is left as loaded.
                if (!basicVitalsViewModel.IsGCSEEnable || !basicVitalsViewModel.IsGCSVEnable || !basicVitalsViewModel.IsGCSMEnable || !basicVitalsViewModel.IsTOTGCSEnable) 
                {
                    this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>(ColumnStringDeclarations.GCS_SCORE, null);
                }           
            }           
            // Runs whatever the negative flag is set to: calculateMAP receives the raw VS_BPS and
            // VS_BPD cell values from the vitals table, and its result replaces strMap.
            strMap = calculateMAP.Invoke(this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPS], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPD]);
            // Fetched again by cast because the earlier variable exists only inside the negative
            // block; the same type expectation applies.
            BasicVitalsViewModel basicVitals = this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            // The room-air flag is set only when VS_SAO2_ROOM reads exactly "1". Any other value,
            // including empty, leaves IsRoomAirAdded unchanged, because this code never sets it to
            // false.
            if ((this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_SAO2_ROOM]).ToSafeString() == "1")
            {
                basicVitals.IsRoomAirAdded = true;
            }
            // The temperature, stroke scale, level-of-consciousness, thrombolytic and
            // newborn-scoring lookups are bound here, after the MAP calculation, and do not depend
            // on the negative flag.
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
               "TEMPUNITVALUE", LookupStringDeclarations.TEMPUNIT, ColumnStringDeclarations.VS_TEMP_DEGREES);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "TEMPMETHODVALUE", LookupStringDeclarations.TEMPMETHOD, ColumnStringDeclarations.VS_TEMP_METHOD);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "STROKESCALEVALUE", LookupStringDeclarations.STROKESCALE, ColumnStringDeclarations.VS_STROKESCALE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "LOCVALUE", LookupStringDeclarations.LOC, ColumnStringDeclarations.VS_LEVELCON);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
               "THROMBOLYTICVALUE", LookupStringDeclarations.THROMBOLYTIC, ColumnStringDeclarations.VS_THROM);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "PULSEVALUE", LookupStringDeclarations.PULSE, ColumnStringDeclarations.PULSE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
               "RESPIRATIONVALUE", LookupStringDeclarations.RESPIRATION, ColumnStringDeclarations.RESPIRATION);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "ACTIVITYVALUE", LookupStringDeclarations.ACTIVITY, ColumnStringDeclarations.ACTIVITY);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
               "IRRITABILITYVALUE", LookupStringDeclarations.IRRITABILITY, ColumnStringDeclarations.IRRITABILITY);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_VITALS,
                "APPEARANCEVALUE", LookupStringDeclarations.APPEARANCE, ColumnStringDeclarations.APPEARANCE);
            
            
            // Each of these vitals columns gets its own handler, and a change to the temperature
            // unit column goes to OnTempDegreePropertyChanged.
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnAdvancedVitalPulseProprtyChanged, ColumnStringDeclarations.PULSE);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnAdvancedVitalRespirationProprtyChanged, ColumnStringDeclarations.RESPIRATION);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnAdvancedVitalActivityProprtyChanged, ColumnStringDeclarations.ACTIVITY);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnAdvancedVitalIrritabilityProprtyChanged, ColumnStringDeclarations.IRRITABILITY);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnAdvancedVitalApearanceProprtyChanged, ColumnStringDeclarations.APPEARANCE);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnTempDegreePropertyChanged, ColumnStringDeclarations.VS_TEMP_DEGREES);

            // This listener watches the Procedures view model's SelectedProcedure property rather
            // than a table column, so picking a different procedure there calls
            // OnProcedureChanged.
            this.AddWeakEventListener(this.ViewModels[ViewModelsResource.Procedures], this.OnProcedureChanged, "SelectedProcedure");
            #endregion

            // The cached procedure name decides the starting section: a non-empty name focuses
            // procedures and picks ProceduresCommand; a null or empty name focuses basic vitals
            // and picks BasicVitalsCommand.
            String eventName;
            if (!string.IsNullOrEmpty(this.selectedProcedureName))
            {
                this.Model.IsProceduresFocused = true;
                eventName = "ProceduresCommand";
            }
            else
            {
                this.Model.IsBasicVitalFocused = true;
                eventName = "BasicVitalsCommand";
            }
            
            // Looks the command up by its name and runs it with the cached procedure name as its
            // parameter, so the basic vitals command receives that same null or empty value.
            this.Commands[eventName].Execute(this.selectedProcedureName);
        }

    }
}
