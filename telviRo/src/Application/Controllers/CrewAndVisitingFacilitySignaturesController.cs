using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Ink;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Messaging;

namespace telviRo.Application.Controllers
{
    /// <summary>
    ///     Represents the CrewAndVisitingFacilitySignaturesController: section III of the standard
    ///     signature form, signed by a crew member and by the receiving facility.
    /// </summary>
    public class CrewAndVisitingFacilitySignaturesController : Framework.Controller
    {
        #region Attributes

        /// <summary>
        /// Signature type of the crew member's row in PR_FORM_STANDARD_SIG.
        /// </summary>
        private const int CrewSignatureType = 4;

        /// <summary>
        /// Signature type of the receiving facility's row in PR_FORM_STANDARD_SIG.
        /// </summary>
        private const int FacilitySignatureType = 5;

        /// <summary>
        /// Crew service
        /// </summary>
        private ICrewService crewService;

        /// <summary>
        /// Messenger
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// Chart details - chart-level details
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The attached view model
        /// </summary>
        private CrewAndVisitingFacilitySignaturesViewModel model;

        #endregion

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CrewAndVisitingFacilitySignaturesController"/> class.
        /// </summary>
        /// <param name="crewService">Crew service of the chart's crew</param>
        /// <param name="messenger">Messenger</param>
        /// <param name="chartDetails">Chart details - chart-level details</param>
        public CrewAndVisitingFacilitySignaturesController(ICrewService crewService, IMessenger messenger, ChartDetails chartDetails)
        {
            this.crewService = crewService;
            this.messenger = messenger;
            this.chartDetails = chartDetails;
            // The times page sends the chart's main row when the arrival at the receiving
            // facility changes.
            this.messenger.Register<Dictionary<string, TableRow>>(this, this.UpdateReceivingFacilityTime);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Attach the Model to View: the chart's crew, the receiving facility and its time, the
        /// saved reason, and the two saved signatures.
        /// </summary>
        /// <param name="model">Crew and visiting facility signatures view model</param>
        /// <param name="dtPatientSig">Saved standard signatures of the chart</param>
        /// <param name="prFormStandard">The chart's PR_FORM_STANDARD row</param>
        /// <param name="chartService">Chart service</param>
        public void AttachModel(CrewAndVisitingFacilitySignaturesViewModel model, DataTable dtPatientSig, TableRow prFormStandard, IChartService chartService)
        {
            this.model = model;

            // The crew to choose from are the chart's crew members.
            var selectedCrew = this.crewService.GetSelectedCrewUser(this.chartDetails.PRID);
            var crewIds = selectedCrew == null ? new List<string>() : new List<string> { selectedCrew.SelectedCrew1User.ToSafeString(), selectedCrew.SelectedCrew2User.ToSafeString(), selectedCrew.SelectedCrew3User.ToSafeString(), selectedCrew.SelectedCrew4User.ToSafeString() };
            model.CrewMembers = new ObservableCollection<LookupValue>(this.crewService.GetAllUsers().Where(u => crewIds.Contains(u.Value.ToSafeString())));

            // The receiving facility is the chart's receiving hospital, reached at DT_ARVREC.
            var prMain = chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });
            var hospital = FenveVoContext.Current.AllHospitalsDataTable == null ? null : FenveVoContext.Current.AllHospitalsDataTable.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.HOSP_ID].ToSafeString() == prMain[ColumnStringDeclarations.REC_ID].ToSafeString());
            model.ReceivingFacility = hospital != null ? hospital[ColumnStringDeclarations.NAME].ToSafeString() : string.Empty;
            model.ReceivingFacilityTime = prMain[ColumnStringDeclarations.DT_ARVREC].ToSafeString();
            model.ReasonText = prFormStandard["UNABLE_TO_SIGN"].ToSafeString();

            var crewTab = new SignatureTabItem { Header = "Crew Member Signature", SignatureId = CrewSignatureType, IsTabItemEnabled = true, IsTabItemSelected = true, Signature = new StrokeCollection() };
            var facilityTab = new SignatureTabItem { Header = "Receiving Facility Signature", SignatureId = FacilitySignatureType, IsTabItemEnabled = true, Signature = new StrokeCollection() };
            model.AddSignatureTab(crewTab);
            model.AddSignatureTab(facilityTab);

            if (dtPatientSig == null)
            {
                return;
            }

            foreach (DataRow row in dtPatientSig.Rows)
            {
                // Rows of other charts and of other sections are skipped.
                if (row["PRID"].ToSafeString() != this.chartDetails.PRID.ToSafeString())
                {
                    continue;
                }

                SignatureTabItem tab = null;
                if (row["TYPE"].ToSafeString() == CrewSignatureType.ToSafeString())
                {
                    tab = crewTab;
                    model.SelectedCrew = model.CrewMembers.FirstOrDefault(c => c.Value.ToSafeString() == row["CREW"].ToSafeString());
                }
                else if (row["TYPE"].ToSafeString() == FacilitySignatureType.ToSafeString())
                {
                    tab = facilityTab;
                    model.PrintedName = row["Name"].ToSafeString();
                    model.Title = row["Title"].ToSafeString();
                }

                if (tab != null)
                {
                    if (!string.IsNullOrEmpty(row["Signature"].ToSafeString()))
                    {
                        using (var stream = new MemoryStream((byte[])row["Signature"]))
                        {
                            tab.Signature = new StrokeCollection(stream);
                        }
                    }

                    // A locked form keeps its signatures; without a LOCKFORM column it is locked.
                    tab.IsTabItemEnabled = row.Table.Columns.Contains("LOCKFORM") ? row["LOCKFORM"].GetDecimal() == 0 : false;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shows the arrival time of the main row sent by the times page.
        /// </summary>
        /// <param name="tables">The chart's PR_MAIN row by table name</param>
        private void UpdateReceivingFacilityTime(Dictionary<string, TableRow> tables)
        {
            if (this.model != null && tables.ContainsKey(TableStringDeclarations.PR_MAIN))
            {
                this.model.ReceivingFacilityTime = tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DT_ARVREC].ToSafeString();
            }
        }

        /// <summary>
        /// Stops the messages to this controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.messenger.Unregister<Dictionary<string, TableRow>>(this);
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
