/*
 * Callback handlers for the chart controller that work on the shared Tables dictionary (rows keyed
 * by table name), ChartDetails and the ViewModel. They seed default table rows, answer
 * connectivity events, rebuild the list of open charts when an update message arrives, copy
 * configured base, shift, unit and crew settings into PR_MAIN and record crew certificates, build
 * the chart window title, and refresh CAD data. The CAD refresh takes two steps: UpdateCADCommand
 * subscribes communication_UpdatedCADData and asks for a refresh, and the handler unsubscribes
 * itself when the data comes back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using telviRo.Application.Services.Interfaces;


namespace telviRo.Application.Controllers
{
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        #region Callback Methods
        /// <summary>
        /// This method will add the tables which are required for initialization
        /// </summary>
        private void AddDefaultTable()
        {
            // Rows for these four tables are fetched with an empty parameter dictionary.
            var defaultTableList = new[] { "SERVICES_EXPORT", "SERVICES_BILLING", "SERVICES", "TB_DATAPOINTS" };

            defaultTableList.ForEach(t =>
            {
                // Only missing tables are fetched, so a row already loaded under one of these
                // names is kept and not replaced.
                if (!Tables.ContainsKey(t))
                {
                    Tables[t] = ChartService.GetTableRow(t, new Dictionary<string, object>());
                }
            });
        }

        private void networkStatusService_InternetConnectionStatusEvent(object sender, bool isConnectionAlive)
        {
            // The isConnectionAlive flag is not used here; the view model gets the status from
            // networkStatusService itself.
            ConnectivityStatusMonitor();
        }

        private void ConnectivityStatusMonitor()
        {
            ChartViewModel.ConnectivityStatusMonitor(networkStatusService, communication, ViewModel);
        }

        /// <summary>
        /// On MessageBox Okbutton 
        /// current user can get the open chart collection from oldchart view
        /// </summary>
        /// <param name="obj"></param>
        private void GetAllOpenChartDetails(object obj)
        {
            // Acts only when the message text matches the update constant, compared
            // case-insensitively, and a view model exists; other messages are ignored.
            if (obj.ToSafeString().Equals(StringDeclarations.UpdateChartWindowCollection, StringComparison.InvariantCultureIgnoreCase) && ViewModel != null)
            {
                // Need to stop charts state management listner, on mssagebox click
                ViewModel.IsStopListener = true;
                // The view refresh is queued on the window's dispatcher, so the listener is set
                // running again only once the queued rebuild of the collection has finished.
                if ((FenveVoContext.Current.ChartViewModels != null) && (FenveVoContext.Current.ChartViewModels.Keys.Count > 0))
                {
                    ((ViewModel.View as Window).Dispatcher).BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
                       {
                           // Keeps only the service's charts whose ChartId appears among the
                           // values of the context's ChartViewModels dictionary.
                           var tempChartsCollection = new ObservableCollection<Chart>(ChartService.GetCharts.Where(c => FenveVoContext.Current.ChartViewModels.ContainsValue(c.ChartId)));

                           // Becomes null if this controller's own chart is not among the open
                           // charts, and SelectedChart is then null too.
                           ViewModel.OwnChartItem = tempChartsCollection.FirstOrDefault(c => c.ChartId.Compare(ChartDetails.ChartId));
                           // The collection is assigned before SelectedChart, so the item being
                           // selected is already in the bound collection.
                           ViewModel.ChartsCollections = tempChartsCollection;
                           ViewModel.SelectedChart = ViewModel.OwnChartItem;
                           // Start charts state management listner.
                           ViewModel.IsStopListener = false;
                       }));
                }
                else
                {
                    // Start charts state management listner.
                    ViewModel.IsStopListener = false;
                }
            }
        }

        /// <summary>
        /// this method will set the base, shift, unit, unit type and crew of the chart
        /// </summary>
        private void SetUnitShiftBaseUnitType()
        {
            // Each setting is parsed as a nullable decimal and passed through GetValidValue before
            // it is stored in the PR_MAIN row. SetCrewCertification reads the CREW columns written
            // here, so it sees these settings only when it runs after this method.
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.BASE_ID] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.BaseId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SHIFT_ID] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.ShiftId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.UnitId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.UnitTypeId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW1] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.Crew1UserId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW2] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.Crew2UserId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW3] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.Crew3UserId).GetNullableDecimal());
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW4] = this.GetValidValue(configurationService.GetSetting(StringDeclarations.Crew4UserId).GetNullableDecimal());
        }

        /// <summary>
        /// This method can use to set the crew certificate
        /// </summary>
        private void SetCrewCertification()
        {
            // Each of the four crew slots is handled even if it is empty, and the second argument
            // is the slot's position, 1 to 4.
            UpdateCrewCertificate(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW1].GetDecimal(), 1);
            UpdateCrewCertificate(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW2].GetDecimal(), 2);
            UpdateCrewCertificate(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW3].GetDecimal(), 3);
            UpdateCrewCertificate(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW4].GetDecimal(), 4);
        }

        /// <summary>
        /// This method can use to update the crew certificate Localy
        /// </summary>
        /// <param name="crewId">So pass crew id</param>
        /// <param name="sequence">Here pass the sequence number</param>
        private void UpdateCrewCertificate(decimal crewId, decimal sequence)
        {
            var crewCertificate = crewService.GetCrewCertificate(crewId);

            // A crew member with no certificate gets no state row.
            if (crewCertificate != null)
            {
                // Stores the certificate id and state together with the crew slot number and the
                // chart's PRID.
                crewService.InsertCrewLevelState(crewCertificate.CertificateId, sequence, crewCertificate.CertificateState, this.ChartDetails.PRID);
            }
        }

        /// <summary>
        /// generate the chart title using chart id,pt names ect..
        /// </summary>
        /// <param name="ptmain"></param>
        /// <returns></returns>
        private string GetChartTitle(TableRow ptmain)
        {
            // Example: ChartId 42 starts the title as "Chart #42 " with a trailing space; with no
            // name, location or room it is returned unchanged.
            string title = "Chart #" + ChartDetails.ChartId + " ";
            string name = ptmain[ColumnStringDeclarations.LNAME].ToSafeString();
            // With a last name the result is "LNAME, FNAME", for example "Doe, Jo"; with no last
            // name it is the first name alone, which may be empty.
            name = !string.IsNullOrEmpty(name) ? name + ", " + ptmain[ColumnStringDeclarations.FNAME].ToSafeString() : name += ptmain[ColumnStringDeclarations.FNAME].ToSafeString();

            // The room string is split on '|' and parts 1 and 2 are used as room and hospital, so
            // it needs at least three parts. Example: name "Doe, Jo", location "ER" and room
            // string "a|12|General" give "Chart #42 (Doe, Jo - ER) Room No: 12 Hospital: General".
            // Each call to GetAssignRoomChartTitle runs a new service query.
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(ChartDetails.Location) && !string.IsNullOrEmpty(GetAssignRoomChartTitle()))
                title += "(" + name + " - " + ChartDetails.Location + ") Room No: " + GetAssignRoomChartTitle().Split('|')[1] + " Hospital: " + GetAssignRoomChartTitle().Split('|')[2];
            else if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(GetAssignRoomChartTitle()))
                title += "(" + name + ") Room No: " + GetAssignRoomChartTitle().Split('|')[1] + " Hospital: " + GetAssignRoomChartTitle().Split('|')[2];
            else if (!string.IsNullOrEmpty(ChartDetails.Location) && !string.IsNullOrEmpty(GetAssignRoomChartTitle()))
                title += "(" + ChartDetails.Location + ") Room No: " + GetAssignRoomChartTitle().Split('|')[1] + " Hospital: " + GetAssignRoomChartTitle().Split('|')[2];
            else if (!string.IsNullOrEmpty(GetAssignRoomChartTitle()))
                title += "Room No: " + GetAssignRoomChartTitle().Split('|')[1] + " Hospital: " + GetAssignRoomChartTitle().Split('|')[2];
            else if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(ChartDetails.Location))
                title += "(" + name + " - " + ChartDetails.Location + ")";
            else if (!string.IsNullOrEmpty(name))
                title += "(" + name + ")";
            else if (!string.IsNullOrEmpty(ChartDetails.Location))
                title += "(" + ChartDetails.Location + ")";

            return title;
        }

        public string GetAssignRoomChartTitle()
        {
            // Returns the first column of the first row as a string, or an empty string when the
            // query returns no rows.
            var dt = ChartService.GetAssignRoomForChartTitle(ChartDetails.ChartId);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToSafeString();
            }
            return string.Empty;
        }

        /// <summary>
        /// This method helps to update the updated cad chart
        /// </summary>
        public void UpdateCADCommand()
        {
            // Nothing happens unless the user chooses Ok.
            if (messageBoxService.ShowOkCancel(StringDeclarations.Information, "This will update the CAD chart.", CustomDialogIcon.Information) == CustomDialogResult.Ok)
            {
                // The handler is subscribed before RefreshCAD is called so that data raised by the
                // refresh is caught.
                communication.UpdatedCadData += (communication_UpdatedCADData);
                communication.RefreshCAD();
            }
        }

        /// <summary>
        ///  This method can use to update the updated cad fields
        /// </summary>
        /// <param name="CADData"></param>
        void communication_UpdatedCADData(DataTable CADData)
        {
            // Unsubscribing first means one handler call completes the command's subscription.
            communication.UpdatedCadData -= (communication_UpdatedCADData);

            if (CADData != null && CADData.Rows.Count > 0)
            {
                // Rows are matched by comparing their DISP_ID with the DISPID value in the PR_MAIN
                // row.
                var cadRows = CADData.Select().Where(r => GetColumnValue(r, "DISP_ID").Equals(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DISPID]));

                if (cadRows.Count() > 0)
                {
                    // Only the first matching row is applied; any further matches are ignored.
                    UpdateCADChart(cadRows.First());
                }
            }
        }
        #endregion
    }
}
