namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Application.Services.Interfaces;
    using Application.ViewModels;
    using Application.Views.Interfaces;
    using Data.Repositories;
    using Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;

    /// <summary>
    /// Type to define a navigational controller.
    /// </summary>
    public class PediatricTraumaScoreController : BaseController<PediatricTraumaScoreViewModel, IPediatricTraumaScoreView>
    {
        #region Private Variables

        /// <summary>
        /// Tables used by view.
        /// </summary>
        private TableRow basicVitalRow;

        private TableRow patientRecord;

        /// <summary>
        /// Variable to hold the Lambda function that calculates Pediatric Trauma Score based on input parameters.
        /// </summary>
        private Func<object, object, object, object, object, object, string, decimal?> calculatePTSScore = (t1, t2, t3, t4, t5, t6, t7) =>
        {
            // Band bonus for the top weight band (over 20 kg) and the top band of the sixth value
            // (over 90).
            const int First = 2;
            // Step for the middle bands; it is also subtracted for the lowest bands (under 10 kg
            // and under 50).
            const int Second = 1;

            decimal? score = null;

            // Weight and the sixth value are not required here. A blank weight converts to 0 and
            // so falls in the under-10 band, which subtracts 1.
            if (!t1.ToSafeString().IsStringMissing() && !t2.ToSafeString().IsStringMissing() && !t3.ToSafeString().IsStringMissing() && !t4.ToSafeString().IsStringMissing())
            {
                var weight = 0.0;

                // Banded by the thresholds below. The caller passes the vitals VS_BPS column in
                // this position.
                var weightForAgeVal = t6.SafeConvert<decimal>();
                // The unit code is compared in upper case, so "l", "g" and "k" are accepted. Any
                // other code leaves the weight at 0, which scores as under 10 kg.
                var weightType = t7.ToUpper();

                switch (weightType)
                {
                    case "L":
                        // Lb to Kg
                        weight = t5.SafeConvert<double>() * 0.45359237;
                        break;
                    case "G":
                        // Gm to Kg
                        weight = t5.SafeConvert<double>() * (1 / 1000.0);
                        break;
                    case "K":
                        weight = t5.SafeConvert<double>();
                        break;
                }

                // The lookup values are 2, 1 and -1, so these four selections sum to between -4
                // and 8 before the bands are applied.
                score = 1 * Convert.ToInt32(t1) + 1 * Convert.ToInt32(t2) + 1 * Convert.ToInt32(t3) + 1 * Convert.ToInt32(t4);

                // The bands are inclusive at 10 and 20, so exactly 20 kg adds 1 and 20.01 kg adds
                // 2.
                if (weight > 20)
                {
                    score += First;
                }
                else if (weight >= 10 && weight <= 20)
                {
                    score += Second;
                }
                else if (weight < 10)
                {
                    score -= Second;
                }

                // The bands are inclusive at 50 and 90, so exactly 90 adds 1 and anything above 90
                // adds 2.
                if (weightForAgeVal > 90)
                {
                    score += First;
                }
                else if (weightForAgeVal >= 50 && weightForAgeVal <= 90)
                {
                    score += Second;
                }
                else if (weightForAgeVal < 50)
                {
                    score -= Second;
                }
            }

            return score;
        };

        #endregion

        #region Constuctors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PediatricTraumaScoreController" /> class.
        /// </summary>
        /// <param name="model">
        /// Model parameter to UI.
        /// </param>
        /// <param name="lookupService">
        /// Lookup service.
        /// </param>
        /// <param name="ptsRow">
        /// Table for vitals,patients, to get data for fields.
        /// </param>
        public PediatricTraumaScoreController(PediatricTraumaScoreViewModel model, ILookupService lookupService, TableRow[] ptsRow)
        {
            this.Model = model;
            // The caller must pass the vitals row first and the patient row second. The patient
            // row supplies the weight and its unit code.
            this.basicVitalRow = ptsRow[0];
            this.patientRecord = ptsRow[1];
            this.LookupService = lookupService;
            model.DisplayTitle = "Calculate Pediatric Trauma Score";
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to launch the UI.
        /// </summary>
        /// <returns>
        /// Nullable type bool.
        /// </returns>
        public bool? ShowDialog()
        {
            if (this.Model != null)
            {
                return Model.ShowDialog();
            }

            // Without a view model, the dialog is treated as not confirmed.
            return false;
        }

        #endregion

        #region Protected Methods

         /// <summary>
        /// Method to initialize all the commands.
        /// </summary>
        protected override void CreateCommands()
        {
            Commands = new Dictionary<string, ICommand>()
            {
                { "SaveCommand", new RelayCommand<PainQualityViewModel>((o) => this.SaveCommand()) },
                { "CancelCommand", new RelayCommand<PainQualityViewModel>((o) => this.CancelCommand()) }
            };
        }

        /// <summary>
        /// Method toInitialize all tables.
        /// </summary>
        protected override void CreateTable()
        {
            // These keys must match the keys the handlers and the cancel command read from, so the
            // score is written back into the same vitals row.
            this.Tables[TableStringDeclarations.PR_VITALS] = this.basicVitalRow;
            this.Tables[TableStringDeclarations.PT_MAIN] = this.patientRecord;
        }

        /// <summary>
        /// Method to initialize unique properties.
        /// </summary>
        protected override void CreateUniqueProperties()
        {
        }

        /// <summary>
        /// Method to initialize all lookups.
        /// </summary>
        protected override void CreateLookups()
        {
        }

        /// <summary>
        /// Method to initialize constant lookups.
        /// </summary>
        protected override void CreateConstantLookups()
        {
            // The values 2, 1 and -1 are summed directly by calculatePTSScore. Changing them
            // changes the score range.
            this.Lookups.Add("MENTALSTATUS", new ObservableCollection<object>() { new LookupValue() { Display = "Awake", Value = 2 }, new LookupValue() { Display = "Obtunded", Value = 1 }, new LookupValue() { Display = "Comatose", Value = -1 } });
            this.Lookups.Add("AIRWAY", new ObservableCollection<object>() { new LookupValue() { Display = "Normal", Value = 2 }, new LookupValue() { Display = "Maintainable", Value = 1 }, new LookupValue() { Display = "Not Maintainable", Value = -1 } });
            this.Lookups.Add("SKELETAL", new ObservableCollection<object>() { new LookupValue() { Display = "None", Value = 2 }, new LookupValue() { Display = "Closed Fractures", Value = 1 }, new LookupValue() { Display = "Open or Multiple Fractures", Value = -1 } });
            this.Lookups.Add("OPENWOUNDS", new ObservableCollection<object>() { new LookupValue() { Display = "None", Value = 2 }, new LookupValue() { Display = "Minor", Value = 1 }, new LookupValue() { Display = "Major or penetrating", Value = -1 } });
        }

        /// <summary>
        /// Method to initialize view models.
        /// </summary>
        protected override void CreateViewModels()
        {
            this.ViewModels = new Dictionary<string, BaseViewModel>()
            {
                { ViewModelsResource.PediatricTraumaScore, new BasicVitalsViewModel() }
            };
        }

        /// <summary>
        /// Method to invoke controller specific task.
        /// </summary>
        protected override void PerformSpecificAction()
        {
            // Init combobox property to create binding.
            this.AddPropertyForComboBox((DynamicModelBase)Model.Tables, TableStringDeclarations.PR_VITALS, "MENTALSTATUSVALUE", "MENTALSTATUS", ColumnStringDeclarations.MENTAL_STATUS);
            this.AddPropertyForComboBox((DynamicModelBase)Model.Tables, TableStringDeclarations.PR_VITALS, "AIRWAYVALUE", "AIRWAY", ColumnStringDeclarations.AIRWAY);
            this.AddPropertyForComboBox((DynamicModelBase)Model.Tables, TableStringDeclarations.PR_VITALS, "SKELETALVALUE", "SKELETAL", ColumnStringDeclarations.SKELETAL);
            this.AddPropertyForComboBox((DynamicModelBase)Model.Tables, TableStringDeclarations.PR_VITALS, "OPENWOUNDSVALUE", "OPENWOUNDS", ColumnStringDeclarations.OPEN_WOUNDS);

            // The score is recomputed only when one of the four scored columns changes. A later
            // change to weight or VS_BPS does not refresh it until one of these columns changes
            // again.
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnMentalStatusProprtyChanged, ColumnStringDeclarations.MENTAL_STATUS);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnAirwayProprtyChanged, ColumnStringDeclarations.AIRWAY);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnSkeletalProprtyChanged, ColumnStringDeclarations.SKELETAL);
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_VITALS], this.OnOpenWoundsProprtyChanged, ColumnStringDeclarations.OPEN_WOUNDS);
        }

        /// <summary>
        /// Method to get selected procedure name and data.
        /// </summary>
        protected override void GetSelectedProcedureData()
        {
        }

        /// <summary>
        /// Method to initialize filter lookups.
        /// </summary>
        protected override void CreateFilterLookups()
        {
        }

        /// <summary>
        /// Method to create property for binding.
        /// </summary>
        protected override void CreateProperties()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to be invoked for save button click.
        /// </summary>
        private void SaveCommand()
        {
            // The score already sits in the vitals row, so closing the dialog keeps it.
            Model.Close();
        }

        /// <summary>
        /// Method to be invoked for cancel button click.
        /// </summary>
        private void CancelCommand()
        {
            // Cancel clears only the computed score. The four selections made in the dialog stay
            // in the vitals row.
            this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PTS_SCORE] = null;
            Model.Close();
        }

        /// <summary>
        /// Method to be invoked on mentalstatus property changed event.
        /// </summary>
        /// <param name="source">Event Handler.</param>
        /// <param name="args">Property Changed Event Argument.</param>
        private void OnMentalStatusProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The vitals values are read through Tables, while weight, unit and VS_BPS are read
            // from the rows passed to the constructor. The score is written through the model so
            // that bound views are notified.
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("PTS_SCORE", this.calculatePTSScore(this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.MENTAL_STATUS], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.AIRWAY], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SKELETAL], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.OPEN_WOUNDS], this.patientRecord[ColumnStringDeclarations.WEIGHT], this.basicVitalRow[ColumnStringDeclarations.VS_BPS], this.patientRecord[ColumnStringDeclarations.WEIGHT_TYPE].ToSafeString()));
        }

        /// <summary>
        /// Method to be invoked on Airway property changed event.
        /// </summary>
        /// <param name="source">Event Handler.</param>
        /// <param name="args">Property Changed Event Argument.</param>
        private void OnAirwayProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("PTS_SCORE", this.calculatePTSScore(this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.MENTAL_STATUS], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.AIRWAY], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SKELETAL], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.OPEN_WOUNDS], this.patientRecord[ColumnStringDeclarations.WEIGHT], this.basicVitalRow[ColumnStringDeclarations.VS_BPS], this.patientRecord[ColumnStringDeclarations.WEIGHT_TYPE].ToSafeString()));
        }

        /// <summary>
        /// Method to be invoked on Skeletal property changed event.
        /// </summary>
        /// <param name="source">Event Handler.</param>
        /// <param name="args">Property Changed Event Argument.</param>
        private void OnSkeletalProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("PTS_SCORE", this.calculatePTSScore(this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.MENTAL_STATUS], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.AIRWAY], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SKELETAL], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.OPEN_WOUNDS], this.patientRecord[ColumnStringDeclarations.WEIGHT], this.basicVitalRow[ColumnStringDeclarations.VS_BPS], this.patientRecord[ColumnStringDeclarations.WEIGHT_TYPE].ToSafeString()));
        }

        /// <summary>
        /// Method to be invoked on Openwounds property changed event.
        /// </summary>
        /// <param name="source">Event Handler.</param>
        /// <param name="args">Property Changed Event Argument.</param>
        private void OnOpenWoundsProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("PTS_SCORE", this.calculatePTSScore(this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.MENTAL_STATUS], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.AIRWAY], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SKELETAL], this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.OPEN_WOUNDS], this.patientRecord[ColumnStringDeclarations.WEIGHT], this.basicVitalRow[ColumnStringDeclarations.VS_BPS], this.patientRecord[ColumnStringDeclarations.WEIGHT_TYPE].ToSafeString()));
        }

        #endregion
    }
}
