/*
 * Sets up the patient-signature dialog: it adds one signature tab, then fills it and the view
 * model from the signature rows that belong to the current chart. A row whose TYPE is "1" supplies
 * ink strokes for the tab. Rows of other types supply stored signature bytes, a mark flag, and
 * name, address and phone, and they set the enabled state of the tab whose id matches the mark
 * type. In both cases, a LOCKFORM value other than 0, or a missing LOCKFORM column, leaves the
 * affected tab disabled.
 */
using System.Data;
using System.Windows.Ink;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;

namespace telviRo.Application.Controllers
{
    /// <summary>
    ///     Represents the PatientSignatureController.
    /// </summary>
    public class PatientSignatureController : Framework.Controller
    {
        #region Attributes
        /// <summary>
        /// View Model
        /// </summary>
        private PatientSignatureViewModel model;

        /// <summary>
        /// ChartService
        /// </summary>
        private IChartService ChartService;

        /// <summary>
        /// Chart details - chart-level details
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// Get table rows used to save various data
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        #endregion

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientSignatureController"/> class.
        /// </summary>
        /// <param name="chartService">Chart service instance to access the data from db</param>
        /// <param name="chartDetails">Chart details - chart-level details</param>
        public PatientSignatureController(IChartService chartService, ChartDetails chartDetails)
        {
            // The constructor only stores its dependencies; AttachModel does all the setup work.
            this.chartDetails = chartDetails;
            this.ChartService = chartService;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Attach the Model to View
        /// </summary>
        /// <param name="model">Patient Signature View Model</param>
        /// <param name="dtPatientSig">Patient Signature Type</param>
        public void AttachModel(PatientSignatureViewModel model, DataTable dtPatientSig)
        {
            // The counter stays 0, so the single tab always gets SignatureId 1.
            var intCountPisMarkException = 0;
            this.model = model;
            var signatureTab = new SignatureTabItem
            {
                Header = "Patient Signature or Mark",
                SignatureId = intCountPisMarkException + 1,
                IsTabItemEnabled = true,
                IsTabItemSelected = true,
                Signature = new StrokeCollection()
            };
            // The tab is added before any rows are read; the row loop changes this same object, so
            // the view model sees those changes.
            model.AddSignatureTab(signatureTab);
            if (dtPatientSig != null)
                foreach (DataRow row in dtPatientSig.Rows)
                {
                    // Rows for other charts are skipped; both sides are turned into strings with
                    // ToSafeString before they are compared.
                    if (row["PRID"].ToSafeString() == chartDetails.PRID.ToSafeString())
                        if (row["TYPE"].ToSafeString() == "1")
                        {
                            // An empty signature leaves the tab with the empty StrokeCollection
                            // set above.
                            if (!string.IsNullOrEmpty(row["Signature"].ToSafeString()))
                                using (var stream = new MemoryStream((byte[])row["Signature"]))
                                {
                                    // The bytes are read as a serialized ink stroke collection,
                                    // which replaces the tab's empty strokes.
                                    signatureTab.Signature =
                                        new StrokeCollection(stream);
                                    stream.Close();
                                    // The tab stays editable only when a LOCKFORM column exists
                                    // and holds 0; without the column, the tab is disabled.
                                    signatureTab.IsTabItemEnabled = row.Table.Columns.Contains("LOCKFORM") ? row["LOCKFORM"].GetDecimal() == 0 : false;
                                }
                        }
                        else
                        {
                            // Every row that is not TYPE "1" writes these values, so when several
                            // such rows match, the last one wins.
                            this.model.Signature = !string.IsNullOrEmpty(row["Signature"].ToSafeString())
                                ? (byte[])row["Signature"]
                                : null;
                            // Only TYPE "2" sets the mark flag; any other non-"1" type clears it.
                            this.model.IsSignatureMark = row["TYPE"].ToSafeString() == "2";
                            this.model.Name = Convert.ToString(row["Name"]);
                            this.model.Address = Convert.ToString(row["Address"]);
                            this.model.Phone = Convert.ToString(row["Phone"]);
                            // Looks up the tab whose SignatureId equals
                            // Constants.SignatureTypes.Mark; if there is no such tab, the lock
                            // state from this row is not applied.
                            var tabItem =
                                this.model.SignatureTab.FirstOrDefault(
                                    s => s.SignatureId == Constants.SignatureTypes.Mark);
                            if (tabItem != null)
                            {
                                tabItem.IsTabItemEnabled = row.Table.Columns.Contains("LOCKFORM") ? row["LOCKFORM"].GetDecimal() == 0 : false;
                            }
                        }
                }
        }
        #endregion
    }
}
