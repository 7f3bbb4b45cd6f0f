/*
 * Builds selection-value properties on the chart's data tables, syncs chart details before the
 * view model fills display text for multi-selected rows, and tears the controller down on
 * disposal. AddComboboxPropertyInThread gathers the section controls of every page, from both its
 * sections and its layout section data, and registers one extra table property for each
 * selection-type control. Dispose cleans up only when called with true: it runs the base disposal
 * first, then cuts every link from the messenger, view model, timers, services, tables and child
 * controllers back to this instance.
 */
namespace telviRo.Application.Controllers {
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Framework;
    using telviRo.Framework.Services;
    using telviRo.Framework.Services.Interfaces;
    using telviRo.Framework.Messaging;
    using telviRo.Wrappers;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Dynamic.Views;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using telviRo.Data.Repositories;
    using System.ComponentModel;
    using System.Data;
    using Microsoft.AspNet.SignalR.Client.Hubs;
    using Microsoft.AspNet.SignalR.Client;

    /// <summary>
    /// the chart controller
    /// </summary>
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView> {
        /// <summary>
        /// These counters and the display name are static, so one copy is shared by every
        /// ChartController instance rather than kept per chart.
        /// </summary>
        private static int dispatchThreadCount = 0;
        private static string strPagedisplayname = string.Empty;
        private static int updateHighlightPropertiesThreadCounter = 0;
        private static int UpdatePR_MAINPropertiesThreadCounter = 0;

        /// <summary>
        /// Add combobox property in thread
        /// </summary>
        private void AddComboboxPropertyInThread() {
            // Section values are cast with as, so every value must be a SectionControl; otherwise
            // a null entry would reach the SelectMany below.
            var controlCollection = new List<SectionControl>();
            ViewModel.PageGroups.Select(p => p.Pages).ForEach(s => s.ForEach(sa => {
                sa.Sections.ForEach(se => controlCollection.Add(se.Value as SectionControl));
                if (sa.LayoutData.SectionsData.Count > 0) {
                    sa.LayoutData.SectionsData.ForEach(ses => ses.Sections.ForEach(sec => controlCollection.Add(sec.Value as SectionControl)));
                }
            }));
            // Six control types qualify, and each one gets a property named after its column plus
            // "VALUE" in the table named by TableName; for example, column GENDER yields
            // GENDERVALUE, backed by the control's lookup.
            controlCollection.SelectMany(s => s.Controls).Where(d => d.DynamicControlDataType == ControlType.ComboBox || d.DynamicControlDataType == ControlType.AutoCompleteComboBox || d.DynamicControlDataType == ControlType.ListBox ||
                d.DynamicControlDataType == ControlType.RadioButton || d.DynamicControlDataType == ControlType.MultipleSelectionTextBox || d.DynamicControlDataType == ControlType.PertinentSingleSelect).ForEach(d =>
                {
                    // ListBox and MultipleSelectionTextBox hold several selections and so take the
                    // multiple-selection path; ComboBox, AutoCompleteComboBox, RadioButton and
                    // PertinentSingleSelect each hold a single choice and use the combo box path.
                    if (d.DynamicControlDataType == ControlType.ListBox || d.DynamicControlDataType == ControlType.MultipleSelectionTextBox) {
                        AddPropertyForMultipleSelection(ViewModel.Tables, d.TableName, d.ColumnName + "VALUE", d.Lookup, d.ColumnName);
                    } else {
                        AddPropertyForComboBox(ViewModel.Tables, d.TableName, d.ColumnName + "VALUE", d.Lookup, d.ColumnName);
                    }
                });
        }

        /// <summary>
        /// Fill the SelectedText for MutipleSelected rows
        /// </summary>
        private void FillSelectedTextForMultiSelected() {
            // The view model's ChartDetails is set from the controller's first, so the fill works
            // against the current details along with the controller's table dictionary, tables,
            // lookups and stored multi-selected values.
            this.ViewModel.ChartDetails = this.ChartDetails;
            this.ViewModel.FillSelectedTextForMultiSelected(this.TableDictionary, this.Tables, this.Lookups, this.multiSelectedValues);
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            // With disposing false nothing runs here, and the base Dispose is not called either.
            if (disposing) {
                base.Dispose(disposing);

                // Removes this instance's registrations for all message types, so the messenger
                // stops delivering messages to the disposed controller.
                messenger.Unregister<object>(this);

                // Setting each callback and command to null leaves the view model nothing it can
                // invoke after disposal, even if the view model outlives the controller.
                ViewModel.OnClosed = null;
                ViewModel.OnClosingModel = null;
                ViewModel.OnChangeHighlightProperty = null;
                ViewModel.UpdateDispatchTableColumnsData = null;
                ViewModel.OnPageGroupSelection = null;
                ViewModel.NewChartCommand = null;
                ViewModel.NoPatientCommand = null;
                ViewModel.NoMessageCommand = null;
                ViewModel.PrintChartCommand = null;
                ViewModel.SelectFullChartCommand = null;
                ViewModel.SelectTemplateCommand = null;
                ViewModel.ShowDocumentsCommand = null;
                ViewModel.ShowToolboxCommand = null;
                ViewModel.UploadPartialChartCommand = null;
                ViewModel.UploadChartCommand = null;
                ViewModel.ShowProtocol = null;
                ViewModel.ShowCBDefault = null;
                ViewModel.TabClickCommand = null;
                ViewModel.ChangeSectionCommand = null;
                ViewModel.ShowActivityLogViewCommand = null;
                ViewModel.ShowSignatureViewCommand = null;
                ViewModel.ExpandCollapseCommand = null;
                ViewModel.ShowTimesViewCommand = null;
                ViewModel.ShowVitalsActivityCommand = null;
                ViewModel.ShowQuickActionsCommand = null;
                ViewModel.ShowKeyboardCommand = null;
                ViewModel.ShowNotepadCommand = null;
                ViewModel.ShowAttachmentsCommand = null;
                ViewModel.ShowPreviousPageCommand = null;
                ViewModel.ShowNextPageCommand = null;
                // The null checks let Dispose run when a timer was never created, and nulling the
                // field afterwards makes a repeated Dispose skip it.
                if (timer != null) {
                    timer.Dispose();
                }
                timer = null;
                if (dispatchValuesUpdateTimer != null) {
                    dispatchValuesUpdateTimer.Dispose();
                }
                dispatchValuesUpdateTimer = null;

                // Delegates are removed by matching target and method, so these new delegate
                // instances detach the handlers that were subscribed with the same methods.
                this.networkStatusService.InternetConnectionStatusEvent -= new InternetConnectionStatusEventHandler(this.networkStatusService_InternetConnectionStatusEvent);
                this.communication.EmsConnectionOpened -= new EventHandler(this.communicationEmsConnectionOpened);
                this.communication.EmsConnectionLost -= new EventHandler(this.communicationEmsConnectionLost);
                this.communication.ChartUploadStatusEvent -= new Communications.UploadStatusEventHandler(this.communicationChartUploadStatusEvent);

                // Both weak property-changed listeners are removed for every table; Tables[t.Key]
                // finds the same entry that is currently being iterated.
                Tables.ForEach(t => {
                    RemoveWeakEventListener(Tables[t.Key], new PropertyChangedEventHandler(OnChanged_SaveTableRow));
                    RemoveWeakEventListener(Tables[t.Key], new PropertyChangedEventHandler(OnChanged_SaveDataTable));
                });
                // Child controllers are disposed in array order, and null entries are skipped, so
                // controllers that were never created cause no error.
                new Controller[] {
                    vitalController,
                    timesController,
                    ekgImportAttachmentController,
                    notepadController,
                    activityLogController,
                    signatureController,
                    patientInformationController,
                    otherPatientInfoController,
                    pmhxMedsAllergyController,
                    billingInformationController,
                    neuroController,
                    complaintHistoryController,
                    injuryAssessmentController,
                    drainsTubesController,
                    obstetricsController,
                    skinController,
                    patientChartLabsController,
                    dispatchChartController,
                    associatedPatientController,
                    refrecController,
                    crewController,
                    fluidsController,
                    patientChartMedsIVController,
                    toolboxController,
                    quickActionController,
                    protocolController,
                    defaultCBEController,
                    documentViewController
                }.ForEach(c => {
                    if (c != null) {
                        c.Dispose();
                    }
                });
            }
        }
    }
}
