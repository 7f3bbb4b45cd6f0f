using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Ink;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Controllers
{
    /// <summary>
    ///     Represents the AuthorizedRepresentativeSignatureController: section II of the standard
    ///     signature form, signed by a representative when the patient cannot sign.
    /// </summary>
    public class AuthorizedRepresentativeSignatureController : Framework.Controller
    {
        #region Attributes

        /// <summary>
        /// Signature type of the representative's row in PR_FORM_STANDARD_SIG.
        /// </summary>
        private const int RepresentativeSignatureType = 3;

        /// <summary>
        /// Chart details - chart-level details
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// Lookup service
        /// </summary>
        private ILookupService lookupService;

        #endregion

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizedRepresentativeSignatureController"/> class.
        /// </summary>
        /// <param name="chartDetails">Chart details - chart-level details</param>
        /// <param name="lookupService">Lookup service of the representative kinds</param>
        public AuthorizedRepresentativeSignatureController(ChartDetails chartDetails, ILookupService lookupService)
        {
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Attach the Model to View: the representative kinds, the saved kind and reason of the form
        /// row, and the saved signature with its name, address and phone.
        /// </summary>
        /// <param name="model">Authorized Representative Signature View Model</param>
        /// <param name="dtPatientSig">Saved standard signatures of the chart</param>
        /// <param name="prFormStandard">The chart's PR_FORM_STANDARD row</param>
        public void AttachModel(AuthorizedRepresentativeSignatureViewModel model, DataTable dtPatientSig, TableRow prFormStandard)
        {
            model.AuthorizeOptions = new ObservableCollection<LookupValue>(this.lookupService.GetLookupFor(LookupStringDeclarations.AUTHORIZEDREPRESENTATIVE));
            model.SelectedAuthorizeOption = model.AuthorizeOptions.FirstOrDefault(l => l.Value.ToSafeString() == prFormStandard["AUTHORIZED_REP"].ToSafeString());
            model.ReasonText = prFormStandard["UNABLE_TO_SIGN"].ToSafeString();

            model.RepresentativeSignature = new SignatureTabItem
            {
                Header = "Authorized Representative Signature",
                SignatureId = RepresentativeSignatureType,
                IsTabItemEnabled = true,
                IsTabItemSelected = true,
                Signature = new StrokeCollection()
            };
            model.AddSignatureTab(model.RepresentativeSignature);

            if (dtPatientSig == null)
            {
                return;
            }

            // Rows of other charts and of other sections are skipped.
            var row = dtPatientSig.Rows.Cast<DataRow>().FirstOrDefault(r => r["PRID"].ToSafeString() == this.chartDetails.PRID.ToSafeString() && r["TYPE"].ToSafeString() == RepresentativeSignatureType.ToSafeString());
            if (row != null)
            {
                if (!string.IsNullOrEmpty(row["Signature"].ToSafeString()))
                {
                    using (var stream = new MemoryStream((byte[])row["Signature"]))
                    {
                        model.RepresentativeSignature.Signature = new StrokeCollection(stream);
                    }
                }

                model.PrintedName = row["Name"].ToSafeString();
                model.Address = row["Address"].ToSafeString();
                model.Phone = row["Phone"].ToSafeString();
                // A locked form keeps its signature; without a LOCKFORM column it is locked.
                model.RepresentativeSignature.IsTabItemEnabled = row.Table.Columns.Contains("LOCKFORM") ? row["LOCKFORM"].GetDecimal() == 0 : false;
            }
        }

        #endregion
    }
}
