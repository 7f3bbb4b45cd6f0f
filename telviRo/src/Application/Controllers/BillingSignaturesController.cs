/*
 * Loads the single billing-signature row for the current chart into a view model, lets the user
 * edit it, and writes it back or deletes it. AttachModel must run first. It fills both lookup
 * lists, fetches the row by the chart's PRID, preselects matching entries, wires the save and
 * clear commands and subscribes to property changes. OnChangeProperty turns the current selections
 * into the source and reason visibility flags, which CanSaveCommand and SaveCommand both read. The
 * fetched row stays in a field and is reused for saving and deleting.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;

    public class BillingSignaturesController : Controller
    {
        private ChartDetails chartDetails;
        private ILookupService lookupService;
        private IChartService chartService;
        BillingSignaturesViewModel model;
        /// <summary>
        /// Set only in AttachModel; the commands and the change handler dereference it, so they
        /// depend on AttachModel having run.
        /// </summary>
        TableRow signature;

        public BillingSignaturesController(ILookupService lookupService, IChartService chartService, ChartDetails chartDetails)
        {
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
            this.chartService = chartService;            
        }

        public void AttachModel(BillingSignaturesViewModel model)
        {
            this.model = model;
            this.model.SignatureAuthorization = new ObservableCollection<LookupValue>(lookupService.GetLookupFor(LookupStringDeclarations.BILLINGSIGAUTHORIZATION));
            this.model.SignatureSource = new ObservableCollection<LookupValue>(lookupService.GetLookupFor(LookupStringDeclarations.BILLINGSIGSOURCE));
            
            signature = chartService.GetTableRow(TableStringDeclarations.PR_SIGNATURES_BILLING, new System.Collections.Generic.Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } });
            // Selection is found by comparing each lookup Value with the stored column value; when
            // nothing matches, the selection stays null.
            this.model.SelectedSignatureAuthorization = this.model.SignatureAuthorization.FirstOrDefault(l => l.Value != null && l.Value.Equals(signature["SIGNATURE_AUTH"]));
            this.model.SelectedSignatureSource = this.model.SignatureSource.FirstOrDefault(l => l.Value != null && l.Value.Equals(signature["SIGNATURE_SOURCE"]));
            this.model.ReasonPT = signature["UNABLE_TO_SIGN"].ToSafeString();
            
            this.model.SaveCommand = new RelayCommand<BillingSignaturesViewModel>(SaveCommand, CanSaveCommand);
            this.model.ClearCommand = new RelayCommand<BillingSignaturesViewModel>(ClearCommand, CanClearCommand);

            AddWeakEventListener(this.model, OnChangeProperty);
            // Runs the handler once directly so the visibility flags reflect the loaded values
            // before any edit; the null sender is never read.
            OnChangeProperty(null, new PropertyChangedEventArgs("SelectedSignatureSource"));
        }

        private void OnChangeProperty(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName.Equals("SelectedSignatureAuthorization", StringComparison.InvariantCultureIgnoreCase) ||
                args.PropertyName.Equals("SelectedSignatureSource", StringComparison.InvariantCultureIgnoreCase))
            {
                // Both flags are cleared and then rebuilt. Example: authorization "No" shows only
                // the reason; "Yes" shows the source, and also the reason when the selected
                // source's Value is not "1". A null authorization hides both.
                model.IsSourceVisible = false;
                model.IsReasonVisible = false;
                
                if (model.SelectedSignatureAuthorization != null &&
                    !model.SelectedSignatureAuthorization.Display.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    model.IsReasonVisible = true;
                }

                if (model.SelectedSignatureAuthorization != null &&
                    model.SelectedSignatureAuthorization.Display.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    model.IsSourceVisible = true;
                }

                if (model.SelectedSignatureAuthorization != null &&
                    model.SelectedSignatureAuthorization.Display.Equals("yes", StringComparison.InvariantCultureIgnoreCase) &&
                    model.SelectedSignatureSource != null &&
                    !model.SelectedSignatureSource.Value.ToSafeString().Equals("1"))
                {
                    model.IsReasonVisible = true;
                }
            }
        }

        private void SaveCommand(BillingSignaturesViewModel model)
        {
            this.signature["SIGNATURE_AUTH"] = this.model.SelectedSignatureAuthorization.Value;
            // Hidden fields are stored as null, so a value left over from an earlier choice is not
            // persisted.
            this.signature["SIGNATURE_SOURCE"] = this.model.IsSourceVisible ? this.model.SelectedSignatureSource.Value : null;
            this.signature["UNABLE_TO_SIGN"] = this.model.IsReasonVisible ? this.model.ReasonPT : null;
            // Writes the chart's PRID into the row, the same key AttachModel used to fetch it.
            this.signature["PRID"] = chartDetails.PRID;
            chartService.SaveTableRow(this.signature, this.signature.TableName, this.signature.IdentityColumn, string.Empty);
        }
        private bool CanSaveCommand(BillingSignaturesViewModel model)
        {
            bool isValid = false;
            // For any authorization other than "yes", a non-empty Display is enough, unless the
            // reason is visible and still empty.
            if (this.model.SelectedSignatureAuthorization != null &&
                !string.IsNullOrEmpty(this.model.SelectedSignatureAuthorization.Display))
            {
                isValid = true;
            }

            if (this.model.IsReasonVisible && string.IsNullOrEmpty(this.model.ReasonPT))
            {
                isValid = false;
            }

            // A "yes" authorization discards the earlier result. It needs a visible source with a
            // non-empty Display, plus a reason when that is shown. Example: Yes with source Value
            // "2" and an empty reason gives false.
            if (this.model.SelectedSignatureAuthorization != null &&
                this.model.SelectedSignatureAuthorization.Display.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
            {
                isValid = false;
                if (this.model.IsSourceVisible && this.model.SelectedSignatureSource != null &&
                    !string.IsNullOrEmpty(this.model.SelectedSignatureSource.Display))
                {
                    isValid = true;
                }

                if (this.model.IsReasonVisible && string.IsNullOrEmpty(this.model.ReasonPT))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        private void ClearCommand(BillingSignaturesViewModel model)
        {
            // Resets the form fields and then deletes the stored row. The row object stays in the
            // field, so a later save passes that same row again.
            this.model.SelectedSignatureAuthorization = null;
            this.model.SelectedSignatureSource = null;
            this.model.ReasonPT = null;
            chartService.DeleteRow(this.signature, this.signature.TableName);
        }
        private bool CanClearCommand(BillingSignaturesViewModel model)
        {
            // Clear is always enabled, even when nothing has been selected.
            return true;
        }
    }
}
