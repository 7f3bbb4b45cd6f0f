namespace telviRo.Application.Controllers
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Xsl;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;

    #endregion

    /// <summary>
    /// Controller of the chart's toolbox: the patient lookup (find a patient seen before, see the
    /// patient's summary and medical report, take the patient into the chart), the infusion
    /// calculator that hands a dose back to the medication and titrate forms, and the Broselow
    /// tape.
    /// </summary>
    public class ToolboxController : Controller
    {
        #region Variables

        /// <summary>
        /// Opener of the toolbox whose page is the infusion calculator.
        /// </summary>
        private static readonly string[] InfusionOpeners = { "Medication", "Titrate" };

        private ChartDetails chartDetails;
        private ToolboxViewModel model;
        private IToolboxService toolboxService;
        private IMessageBoxService messageBoxService;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ToolboxController class.
        /// </summary>
        public ToolboxController(ChartDetails chartDetails, ILookupService lookupService, ToolboxViewModel model, IToolboxService toolboxService, IMessageBoxService messageBoxService, Func<ChartDetails, VitalController> lazyLoadVitalController, IMessenger messenger, IMetadataProvider metadataProvider, IChartService chartService, IPatientInformationService patientInformationService)
        {
            this.chartDetails = chartDetails;
            this.model = model;
            this.toolboxService = toolboxService;
            this.messageBoxService = messageBoxService;
            this.AttachModel();
        }

        #endregion

        #region Events

        /// <summary>
        /// Toolbox Event Handler Definition
        /// </summary>
        /// <param name="sender">The PT_MAIN row of the patient taken into the chart.</param>
        public delegate void PatientInformationOpenEventHandler(object sender);

        /// <summary>
        /// Raised when the user takes a patient found in the lookup into the chart.
        /// </summary>
        public event PatientInformationOpenEventHandler PatientInformationOpen;

        /// <summary>
        /// Raised when the user asks to add or edit the chart's patient details.
        /// </summary>
        public event Action<object> PatientDetailsOpenEvent;

        /// <summary>
        /// Resets the chart's tables after a patient is deleted: the PTID tables, the PRID tables
        /// and whether the PTID tables are cleared.
        /// </summary>
        internal Action<string[], string[], bool> UpdateChartsTableAfterDeletePatient = (ptidTables, pridTables, isNeedClearPtidTables) => { };

        #endregion

        #region Methods

        /// <summary>
        /// Shows the toolbox over the chart, on the page its opener needs. The medication and
        /// titrate forms open the infusion calculator and read the dose from ChartDetails.Dose once
        /// the toolbox is closed.
        /// </summary>
        /// <param name="parentWindow">The chart window.</param>
        /// <param name="sender">The opener: "Medication", "Titrate", "PatientInformation" or the chart.</param>
        public void ShowWindow(IView parentWindow, object sender)
        {
            bool isInfusion = InfusionOpeners.Contains(sender as string);
            this.model.MedicalInfusionPage = isInfusion;
            this.model.FrequencyLookupPage = !isInfusion;
            this.model.BroselowPage = false;
            this.model.MedicalReportPage = false;
            this.model.DisplayTitle = "Toolbox";
            this.model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Creates the pages and their commands.
        /// </summary>
        private void AttachModel()
        {
            this.model.OpenCommandText = "Open Patient Summary";
            this.model.OpenPatientSummaryCommand = new RelayCommand<object>(o => this.OpenMedicalReport(), o => this.SelectedPatientId() != null);
            this.model.ImportPatientInformationCommand = new RelayCommand<object>(o => this.ImportPatientInformation(), o => this.SelectedPatientId() != null);

            var frequencyLookup = new FrequencyLookupViewModel();
            frequencyLookup.SearchCommand = new RelayCommand<object>(o => this.SearchPatients());
            frequencyLookup.ClearCommand = new RelayCommand<object>(o => this.ClearPatientSearch());
            frequencyLookup.MouseDoubleClickCommand = new RelayCommand<object>(o => this.ShowPatientSummary());
            frequencyLookup.AddEditPatientCommand = new RelayCommand<object>(o => this.OpenPatientDetails());
            this.model.FrequencyLookup = frequencyLookup;
            this.ClearPatientSearch();

            var infusionCalculator = new MedicalInfusionCalculatorViewModel();
            infusionCalculator.CalculateCommand = new RelayCommand<object>(o => this.CalculateInfusionRate());
            infusionCalculator.UseDoseCommand = new RelayCommand<object>(o => this.UseInfusionRate(), o => this.model.MedicalInfusionCalculator.InfusionRate != null);
            this.model.MedicalInfusionCalculator = infusionCalculator;

            var broselowTool = new BroselowToolViewModel();
            broselowTool.FindColorCommand = new RelayCommand<object>(o => this.FindBroselowColor());
            this.model.BroselowTool = broselowTool;

            this.model.MedicalReport = new MedicalReportViewModel();
        }

        #region Patient lookup

        /// <summary>
        /// Lists the patients whose names begin with the typed names and whose birth date and SSN
        /// are the typed ones; empty search fields match every patient.
        /// </summary>
        private void SearchPatients()
        {
            var lookup = this.model.FrequencyLookup;
            var patients = this.toolboxService.GetDataTable(TableStringDeclarations.PT_MAIN, new Dictionary<string, object>());
            Func<DataRow, string, string, bool> startsWith = (row, column, text) => string.IsNullOrWhiteSpace(text) || row[column].ToSafeString().StartsWith(text.Trim(), StringComparison.InvariantCultureIgnoreCase);
            Func<DataRow, string, string, bool> equalTo = (row, column, text) => string.IsNullOrWhiteSpace(text) || row[column].ToSafeString().Equals(text.Trim(), StringComparison.InvariantCultureIgnoreCase);
            Func<DataRow, bool> isBornOn = row =>
            {
                DateTime searched, born;
                if (string.IsNullOrWhiteSpace(lookup.DOB) || !DateTime.TryParse(lookup.DOB, CultureInfo.CurrentCulture, DateTimeStyles.None, out searched))
                {
                    return true;
                }

                return DateTime.TryParse(row[ColumnStringDeclarations.DOB].ToSafeString(), out born) && born.Date == searched.Date;
            };

            var found = patients.Clone();
            patients.Rows.Cast<DataRow>()
                .Where(r => r[ColumnStringDeclarations.PTID] != DBNull.Value)
                .Where(r => startsWith(r, ColumnStringDeclarations.FNAME, lookup.FirstName) && startsWith(r, ColumnStringDeclarations.LNAME, lookup.LastName) && equalTo(r, ColumnStringDeclarations.SSN, lookup.SSN) && isBornOn(r))
                .ForEach(r => found.ImportRow(r));

            lookup.PatientDetails = found;
            lookup.IsPatientDetailsVisible = true;
            lookup.IsPatientSummaryVisible = false;
            lookup.PatientInformationText = found.Rows.Count + " patient(s) found";
        }

        /// <summary>
        /// Empties the search fields and the results.
        /// </summary>
        private void ClearPatientSearch()
        {
            var lookup = this.model.FrequencyLookup;
            lookup.FirstName = string.Empty;
            lookup.LastName = string.Empty;
            lookup.DOB = string.Empty;
            lookup.SSN = string.Empty;
            lookup.PatientInformationText = string.Empty;
            lookup.PatientDetails = null;
            lookup.SelectedPatientDetails = null;
            lookup.IsPatientDetailsVisible = false;
            lookup.IsPatientSummaryVisible = false;
            lookup.IsAddEditPatientDetailsVisiable = true;
        }

        /// <summary>
        /// Gets the PTID of the patient selected in the results.
        /// </summary>
        private decimal? SelectedPatientId()
        {
            var row = this.model.FrequencyLookup.SelectedPatientDetails as DataRowView;
            return row != null && row[ColumnStringDeclarations.PTID] != DBNull.Value ? (decimal?)row[ColumnStringDeclarations.PTID].GetDecimal() : null;
        }

        /// <summary>
        /// Shows the charts, history, medications and allergies of the selected patient.
        /// </summary>
        private void ShowPatientSummary()
        {
            var ptid = this.SelectedPatientId();
            if (ptid == null)
            {
                return;
            }

            var lookup = this.model.FrequencyLookup;
            var criteria = new Dictionary<string, object> { { ColumnStringDeclarations.PTID, ptid.Value } };
            lookup.PatientSummary = this.toolboxService.GetDataTable(TableStringDeclarations.PR_MAIN, criteria);
            lookup.PatientHistory = this.toolboxService.GetDataTable("PT_PMHX", criteria);
            lookup.PatientMedications = this.toolboxService.GetDataTable(TableStringDeclarations.PT_MEDS, criteria);
            lookup.PatientAllergies = this.toolboxService.GetDataTable(TableStringDeclarations.PT_ALLERGIES, criteria);
            lookup.IsPatientSummaryVisible = true;
        }

        /// <summary>
        /// Takes the selected patient into the chart and closes the toolbox.
        /// </summary>
        private void ImportPatientInformation()
        {
            var ptid = this.SelectedPatientId();
            if (ptid == null || this.messageBoxService.ShowYesNo(StringDeclarations.Confirmation, "Use the selected patient's information on this chart?", CustomDialogIcon.Information) != CustomDialogResult.Yes)
            {
                return;
            }

            TableRow patientRow = this.toolboxService.GetPatientDetails(ptid);
            this.model.Close();
            if (this.PatientInformationOpen != null)
            {
                this.PatientInformationOpen(patientRow);
            }
        }

        /// <summary>
        /// Hands the add/edit of the chart's patient details on to the chart.
        /// </summary>
        private void OpenPatientDetails()
        {
            if (this.PatientDetailsOpenEvent != null)
            {
                this.PatientDetailsOpenEvent(null);
            }
        }

        #endregion

        #region Medical report

        /// <summary>
        /// Shows the medical report of the selected patient.
        /// </summary>
        private void OpenMedicalReport()
        {
            try
            {
                this.model.MedicalReportPage = true;
                this.model.FrequencyLookupPage = false;
                this.model.View.LoadHtmlValue(this.CreateMedicalReport(this.SelectedPatientId().Value));
            }
            catch (Exception exception)
            {
                this.messageBoxService.ShowOk(StringDeclarations.Information, exception.Message, CustomDialogIcon.Information);
            }
            finally
            {
                this.toolboxService.CloseDatabaseConnection();
            }
        }

        /// <summary>
        /// Builds the report of a patient: the rows of the patient report fields, with the display
        /// text of each coded value in its NAME attribute, turned into HTML by the report XSL.
        /// </summary>
        /// <param name="ptid">The patient id.</param>
        /// <returns>The report as HTML.</returns>
        internal string CreateMedicalReport(decimal ptid)
        {
            var report = new XmlDocument();
            var root = report.AppendChild(report.CreateElement("PCR"));
            var reportFields = this.toolboxService.GetReportData().ToList();
            foreach (var tableName in reportFields.Select(f => f.TableName).Distinct())
            {
                var table = this.toolboxService.GetDataTable(tableName, new Dictionary<string, object> { { ColumnStringDeclarations.PTID, ptid } });
                foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.PTID] != DBNull.Value))
                {
                    var tableNode = root.AppendChild(report.CreateElement(tableName));
                    foreach (var field in reportFields.Where(f => f.TableName == tableName && table.Columns.Contains(f.ColumnName)))
                    {
                        var fieldNode = (XmlElement)tableNode.AppendChild(report.CreateElement(field.ColumnName.ToUpper()));
                        fieldNode.InnerText = row[field.ColumnName].ToSafeString();
                        var displayValue = this.GetReportDisplayValue(field, row);
                        if (!string.IsNullOrEmpty(displayValue))
                        {
                            fieldNode.SetAttribute("NAME", displayValue);
                        }
                    }
                }
            }

            var transform = new XslCompiledTransform();
            using (var xslReader = XmlReader.Create(new StringReader(this.toolboxService.GetMedicalReportXslData())))
            {
                transform.Load(xslReader);
            }

            using (var html = new StringWriter())
            {
                transform.Transform(report, null, html);
                return html.ToString();
            }
        }

        /// <summary>
        /// Gets the display text of a coded report field. C fields name their code table as
        /// "TABLE" (ID and NAME columns) or "TABLE.ID_COLUMN.NAME_COLUMN"; S fields name a table of
        /// TB_TB, which gives its key and name columns; a V_ view is read through its driver table.
        /// A field with a custom where is shown only when its row meets it.
        /// </summary>
        private string GetReportDisplayValue(ReportData field, DataRow row)
        {
            var value = row[field.ColumnName].ToSafeString();
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(field.CodeTable))
            {
                return null;
            }

            if (!string.IsNullOrEmpty(field.CustomWhere) && !this.toolboxService.GetReportValueForTypeCWithCustomWhere(field.TableName, field.ColumnName, value, field.CustomWhere, row[0].ToSafeString()))
            {
                return null;
            }

            var codeTable = field.CodeTable.ToUpper().StartsWith("V_") ? field.CodeTableDriver : field.CodeTable;
            ReportData reportValue;
            if (field.DataType == "S" && !codeTable.Contains("."))
            {
                var tbRow = this.toolboxService.GetReportFieldsForSType(codeTable);
                string keyField = tbRow != null && !string.IsNullOrEmpty(tbRow["PK_FIELD"].ToSafeString()) ? tbRow["PK_FIELD"].ToSafeString() : ColumnStringDeclarations.ID;
                string nameField = tbRow != null && !string.IsNullOrEmpty(tbRow["NAME_FIELD"].ToSafeString()) ? tbRow["NAME_FIELD"].ToSafeString() : ColumnStringDeclarations.NAME;
                reportValue = this.toolboxService.GetReportValue(codeTable, keyField, nameField, value);
            }
            else
            {
                var parts = codeTable.Split('.');
                reportValue = parts.Length == 3 ? this.toolboxService.GetReportValue(parts[0], parts[1], parts[2], value) : this.toolboxService.GetReportValue(codeTable, value);
            }

            return reportValue != null ? reportValue.Name : null;
        }

        #endregion

        #region Infusion calculator

        /// <summary>
        /// Works out the pump rate in ml/hr of a dose in mcg/kg/min, from the drug amount in mg, the
        /// bag volume in ml and the patient's weight in kg.
        /// </summary>
        private void CalculateInfusionRate()
        {
            var calculator = this.model.MedicalInfusionCalculator;
            if (calculator.DrugAmount.GetValueOrDefault() <= 0 || calculator.Volume.GetValueOrDefault() <= 0 || calculator.DoseRate == null || calculator.Weight == null)
            {
                calculator.InfusionRate = null;
                return;
            }

            decimal concentration = calculator.DrugAmount.Value * 1000 / calculator.Volume.Value;
            calculator.InfusionRate = Math.Round(calculator.DoseRate.Value * calculator.Weight.Value * 60 / concentration, 2);
        }

        /// <summary>
        /// Hands the pump rate to the form that opened the toolbox and closes the toolbox.
        /// </summary>
        private void UseInfusionRate()
        {
            this.chartDetails.Dose = this.model.MedicalInfusionCalculator.InfusionRate.Value.ToString(CultureInfo.InvariantCulture);
            this.model.Close();
        }

        #endregion

        #region Broselow tape

        /// <summary>
        /// Finds the Broselow colour of the patient's length (or weight, when one is given) and
        /// lists the doses and sizes of that colour.
        /// </summary>
        private void FindBroselowColor()
        {
            var broselow = this.model.BroselowTool;
            var color = this.toolboxService.GetBroselowColorModel(broselow.Height.GetValueOrDefault(), broselow.Weight.GetValueOrDefault());
            broselow.Color = color;
            broselow.Procedures = color != null ? this.toolboxService.GetAllProcedureSectionData(color.Id).ToList() : new List<BroselowToolModel>();
        }

        #endregion

        #endregion
    }
}
