namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Domain;
    using telviRo.Framework;

    /// <summary>
    /// Controller of the sedation scale popup of the advanced vitals. It shows the scales and the
    /// values stored for the selected vitals event; VitalController saves the selection with the
    /// vitals through SelectedItems and this controller's service.
    /// </summary>
    public class SedationController : Controller
    {
        #region Variables

        /// <summary>
        /// The sedation view model; VitalController reads its SelectedItems.
        /// </summary>
        internal SedationViewModel model;

        /// <summary>
        /// The sedation service; VitalController saves the selection through it.
        /// </summary>
        internal ISedationService sedationService;

        /// <summary>
        /// The lookup service.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// The chart details.
        /// </summary>
        private ChartDetails chartDetails;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SedationController class.
        /// </summary>
        /// <param name="model">The sedation view model.</param>
        /// <param name="sedationService">The sedation service.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="chartDetails">The chart details, whose SelectedEventId is the vitals event.</param>
        public SedationController(SedationViewModel model, ISedationService sedationService, ILookupService lookupService, ChartDetails chartDetails)
        {
            this.model = model;
            this.sedationService = sedationService;
            this.lookupService = lookupService;
            this.chartDetails = chartDetails;
            this.AttachModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the popup over the vitals window.
        /// </summary>
        /// <param name="parentWindow">The vitals window.</param>
        /// <returns>true when the selection was kept.</returns>
        public bool? ShowNewWindow(IView parentWindow)
        {
            this.model.DisplayTitle = "Sedation Scale";
            if (this.model.PrSedationScaleCollection != null)
            {
                this.model.PrSedationScaleCollection.ForEach(item => this.model.BindValueInComboBox(item, this.model.SedationScaleCollection));
            }

            this.model.UpdateButton(true, this.model.SelectedItems.Count > 0);
            return this.model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Loads the scales, their values and the values stored for the vitals event, and sets the
        /// commands.
        /// </summary>
        private void AttachModel()
        {
            using (new Tracer("SedationController-AttachModel"))
            {
                this.model.SedationDetails = this.sedationService.GetSedationDetails();
                this.model.SedationScaleCollection = this.sedationService.GetCollection().ToList();
                this.model.PrSedationScaleCollection = this.sedationService.GetPrSedationScaleDetails(this.chartDetails.PRID, this.chartDetails.SelectedEventId).ToList();

                // The stored values become the selection, so a save without changes keeps them.
                this.model.SelectedItems = this.model.PrSedationScaleCollection.Select(s => new LookupValue { Display = s.Name, Value = s.Id }).ToList();

                this.model.Command = new RelayCommand<object>(this.SelectScale);
                this.model.SaveCommand = new RelayCommand<SedationViewModel>(o => this.SaveCommand());
                this.model.CancelCommand = new RelayCommand<SedationViewModel>(o => this.model.Close());
                this.model.DeleteCommand = new RelayCommand<SedationViewModel>(o => this.DeleteCommand(), o => this.model.SelectedItems.Count > 0);
            }
        }

        /// <summary>
        /// Shows the fields of the chosen scale.
        /// </summary>
        /// <param name="scale">The chosen Sedation scale or its scale id.</param>
        private void SelectScale(object scale)
        {
            var sedation = scale as Sedation;
            int scaleId = sedation != null ? sedation.ScaleId : scale.SafeConvert<int>();
            this.model.ScaleId = scaleId;
            this.model.SedationFieldName = this.sedationService.GetSedationFieldNames(scaleId);
            var selectedScale = this.model.SedationDetails.FirstOrDefault(s => s.ScaleId == scaleId);
            this.model.RamseyText = selectedScale != null ? selectedScale.RamseyText : string.Empty;
        }

        /// <summary>
        /// Keeps the selection for VitalController's save and closes the popup.
        /// </summary>
        private void SaveCommand()
        {
            this.model.PrSedationScaleCollection = this.model.SedationScaleCollection.Where(s => this.model.SelectedItems.Any(item => item != null && item.Value.GetDecimal() == s.Id.GetDecimal())).ToList();
            this.model.UpdateButton(true, this.model.SelectedItems.Count > 0);
            this.model.SetDialogResult(true);
        }

        /// <summary>
        /// Removes the values stored for the vitals event and clears the selection.
        /// </summary>
        private void DeleteCommand()
        {
            this.sedationService.DeleteSedationDetails(this.chartDetails.PRID, this.chartDetails.SelectedEventId);
            this.model.SelectedItems.Clear();
            this.model.PrSedationScaleCollection = Enumerable.Empty<Sedation>();
            this.model.UpdateButton(true, false);
        }

        #endregion
    }
}
