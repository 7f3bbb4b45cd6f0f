/*
 * Sets up the signature screen by deciding which signature tabs are visible and attaching a
 * sub-controller for each visible one. AttachModel must be called after construction. It counts
 * the non-hidden rows in three form tables and reads FORM_SIGNATURESBILL from the SERVICES row.
 * Then, in the fixed order non-PDF, PDF, standard, billing, it creates each visible sub-controller
 * through its factory and attaches the matching child view model. The first visible tab in that
 * order is marked as selected.
 */
namespace telviRo.Application.Controllers {
    using telviRo.Application.Services.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using System;
    using System.ComponentModel;
    using telviRo.Application.ViewModels;
    using System.Linq;
    using System.Data;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using telviRo.Framework.Dynamic;
    using telviRo.Application.Views;

    public class SignatureController : Controller {
        private IChartService ChartService;
        private ChartDetails chartDetails;
        /// <summary>
        /// These factories build sub-controllers for the chart. AttachModel invokes each one only
        /// when its tab is visible.
        /// </summary>
        private Func<ChartDetails, NonPdfSignatureController> lazyNonPdfSignatureController;
        private Func<ChartDetails, PdfSignatureController> lazyPdfSignatureController;
        private Func<ChartDetails, StandardSignatureController> lazyStandardSignatureController;
        private Func<ChartDetails, BillingSignaturesController> lazyBillingSignatureController;
        /// <summary>
        /// Assigned in AttachModel; it stays null until that call.
        /// </summary>
        private SignatureViewModel model;
        private NonPdfSignatureController nonPdfSignatureController;
        private PdfSignatureController pdfSignatureController;
        private StandardSignatureController standardSignatureController;

        public SignatureController(ChartDetails chartDetails, IChartService chartService, Func<ChartDetails, NonPdfSignatureController> lazyNonPdfSignatureController,
            Func<ChartDetails, PdfSignatureController> lazyPdfSignatureController, Func<ChartDetails, StandardSignatureController> lazyStandardSignatureController,
            Func<ChartDetails, BillingSignaturesController> lazyBillingSignatureController) {
            this.ChartService = chartService;
            this.chartDetails = chartDetails;
            this.lazyNonPdfSignatureController = lazyNonPdfSignatureController;
            this.lazyPdfSignatureController = lazyPdfSignatureController;
            this.lazyStandardSignatureController = lazyStandardSignatureController;
            this.lazyBillingSignatureController = lazyBillingSignatureController;
        }

        internal void AttachModel(SignatureViewModel signatureViewModel) {
            this.model = signatureViewModel;

            // Each flag comes from counting rows whose HIDDEN is not 1. COALESCE turns a null
            // HIDDEN into 0, so rows without a value are counted as shown.
            model.IsNonPdfVisible = this.ChartService.GetValueFromQuery("select count(*) from TB_PRFORMS_CUSTOM where COALESCE(HIDDEN, 0)!=1;");
            model.IsPdfVisible = this.ChartService.GetValueFromQuery("select count(*) from TB_PRFORM_CUSTOM_PDF where COALESCE(HIDDEN, 0)!=1;");
            model.IsStandardVisible = this.ChartService.GetValueFromQuery("select count(*) from TB_PRFORM_STANDARD where COALESCE(HIDDEN, 0)!=1;");
            // The row is fetched with an empty filter. Billing is visible only when that row has a
            // FORM_SIGNATURESBILL column with a value above 0. When the column is absent, billing
            // is hidden.
            var servicesRow = this.ChartService.GetTableRow("SERVICES", new Dictionary<string, object>());
            if(servicesRow.PropertyNames.Contains("FORM_SIGNATURESBILL")) {
                this.model.IsBillingVisible = servicesRow["FORM_SIGNATURESBILL"].GetDecimal() > 0;
            } else {
                this.model.IsBillingVisible = false;
            }

            // Makes sure only the first visible tab is selected. For example, if non-PDF is hidden
            // but PDF and standard are visible, PDF is selected and standard is not.
            var anySelected = false;
            if(this.model.IsNonPdfVisible) {
                // The sub-controller is kept in a field, while the billing one at the end is
                // created and attached without being stored.
                this.nonPdfSignatureController = this.lazyNonPdfSignatureController(this.chartDetails);
                this.nonPdfSignatureController.AttachModel(signatureViewModel.NonPdfSignatureViewModel);
                anySelected = true;
                signatureViewModel.IsNonPdfSelected = anySelected;
            }

            if(this.model.IsPdfVisible) {
                this.pdfSignatureController = this.lazyPdfSignatureController(this.chartDetails);
                this.pdfSignatureController.AttachModel(signatureViewModel.PdfSignatureViewModel);
                if(!anySelected) {
                    anySelected = true;
                    signatureViewModel.IsPdfFormSelected = anySelected;
                }
            }

            if(this.model.IsStandardVisible) {
                this.standardSignatureController = this.lazyStandardSignatureController(this.chartDetails);
                this.standardSignatureController.AttachModel(signatureViewModel.StandardSignatureViewModel);
                if(!anySelected) {
                    anySelected = true;
                    signatureViewModel.IsStandardSignatureSelected = anySelected;
                }
            }

            if(this.model.IsBillingVisible) {
                this.lazyBillingSignatureController(this.chartDetails).AttachModel(signatureViewModel.BillingSignaturesViewModel);
                if(!anySelected) {
                    anySelected = true;
                    signatureViewModel.IsBillingSelected = anySelected;
                }
            }
        }
        private void OnChangeProperty(object sender, PropertyChangedEventArgs args) {
            if(args.PropertyName.Equals("IsStandardSignatureSelected", StringComparison.InvariantCultureIgnoreCase)) {
                var standardViewModel = this.model.StandardSignatureViewModel;
            }
        }
    }
}
