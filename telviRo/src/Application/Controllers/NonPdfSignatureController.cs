namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Ink;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Services.Interfaces;

    /// <summary>
    /// Controller of the custom (non-PDF) signature forms of the chart: the crew picks a blank form,
    /// whose text is filled with the chart's values, and has it signed; a saved form is opened
    /// again by picking it from the saved forms. A form is kept in PR_FORMS_CUSTOM and its
    /// signatures in PR_FORMS_SIGNATURE, numbered by a sequence per chart and form.
    /// </summary>
    public class NonPdfSignatureController : Controller
    {
        #region Variables

        /// <summary>
        /// Pattern of a chart value in the form text, e.g. [PT_MAIN-LAST_NAME].
        /// </summary>
        private static readonly Regex CustomFieldPattern = new Regex(@"\[([A-Za-z0-9_]+-[A-Za-z0-9_]+)\]");

        private IActivityLogService activityLogService;
        private ILookupService lookupService;
        private IMessageBoxService messageBoxService;
        private ChartDetails chartDetails;
        private NonPdfSignatureViewModel model;
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// The form shown and its sequence; no sequence means the form is not saved yet.
        /// </summary>
        private decimal? formId;
        private decimal? sequence;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NonPdfSignatureController class.
        /// </summary>
        public NonPdfSignatureController(IActivityLogService activityLogService, ILookupService lookupService, IMessageBoxService messageBoxService, ChartDetails chartDetails)
        {
            this.activityLogService = activityLogService;
            this.lookupService = lookupService;
            this.messageBoxService = messageBoxService;
            this.chartDetails = chartDetails;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches the lists of blank and saved forms and the commands to the model.
        /// </summary>
        /// <param name="model">The non-PDF signature view model.</param>
        public void AttachModel(NonPdfSignatureViewModel model)
        {
            this.model = model;
            Lookups[LookupStringDeclarations.FORMS] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.FORMS));
            Lookups[ColumnStringDeclarations.SAVEDFORM] = new ObservableCollection<object>(this.activityLogService.GetSavedFormLookup(this.chartDetails.PRID));
            Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM] = this.activityLogService.GetEditableCustomForm(null);

            Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
            this.AddPropertyForComboBox(PropertyStringDeclarations.FORMSVALUE, LookupStringDeclarations.FORMS, ColumnStringDeclarations.BLANKFORM);
            this.AddPropertyForComboBox(PropertyStringDeclarations.SAVEDFORMVALUE, ColumnStringDeclarations.SAVEDFORM, ColumnStringDeclarations.SAVEDFORM);

            this.model.SaveFormCommand = new RelayCommand<NonPdfSignatureViewModel>(o => this.SaveForm(false), o => this.formId != null && this.model.IsSaveFormEnabled);
            this.model.LockFormCommand = new RelayCommand<NonPdfSignatureViewModel>(o => this.SaveForm(true), o => this.formId != null && this.model.SignatureTab.Any(s => s.IsTabItemEnabled && s.Signature != null && s.Signature.Count > 0));
            this.model.ClearFormCommand = new RelayCommand<NonPdfSignatureViewModel>(o => this.ClearForm(), o => this.model.SignatureTab.Any(s => s.IsTabItemEnabled));
            this.model.DeleteFormCommand = new RelayCommand<NonPdfSignatureViewModel>(o => this.DeleteForm(), o => this.sequence != null);

            AddWeakEventListener(Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM], this.OnBlankFormChanged, ColumnStringDeclarations.BLANKFORM);
            AddWeakEventListener(Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM], this.OnSavedFormChanged, ColumnStringDeclarations.SAVEDFORM);
        }

        /// <summary>
        /// A blank form picked: its text is shown with the chart's values and a new signature tab.
        /// </summary>
        private void OnBlankFormChanged(object sender, PropertyChangedEventArgs args)
        {
            var blankForm = Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM][ColumnStringDeclarations.BLANKFORM];
            if (blankForm == null)
            {
                return;
            }

            this.ShowForm(blankForm.GetDecimal(), null, new NonPdfSignature[0]);
        }

        /// <summary>
        /// A saved form picked: its text and its signatures are shown again.
        /// </summary>
        private void OnSavedFormChanged(object sender, PropertyChangedEventArgs args)
        {
            var savedForm = Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM][ColumnStringDeclarations.SAVEDFORM];
            if (string.IsNullOrEmpty(savedForm.ToSafeString()))
            {
                return;
            }

            var formRow = this.activityLogService.GetDataTable(TableStringDeclarations.PR_FORMS_CUSTOM, new Dictionary<string, object> { { ColumnStringDeclarations.SQL_PR_FORMS_CUSTOM_ID, savedForm } }).Rows.Cast<DataRow>().FirstOrDefault();
            if (formRow != null)
            {
                decimal savedFormId = formRow["FORM_ID"].GetDecimal();
                decimal savedSequence = formRow[ColumnStringDeclarations.SEQ].GetDecimal();
                this.ShowForm(savedFormId, savedSequence, this.activityLogService.GetNonPdfSignatures(this.chartDetails.PRID, savedFormId, savedSequence));
            }
        }

        /// <summary>
        /// Shows the text of a form and one tab for each of its signatures, or one empty tab.
        /// </summary>
        private void ShowForm(decimal formId, decimal? sequence, NonPdfSignature[] signatures)
        {
            this.formId = formId;
            this.sequence = sequence;
            var formText = this.activityLogService.GetFormText(formId);
            this.model.FormText = this.FillCustomFields(formText != null ? formText[StringDeclarations.TEXT].ToSafeString() : string.Empty);

            this.model.SignatureTab.Clear();
            if (signatures.Length == 0)
            {
                this.model.AddSignatureTab(new SignatureTabItem { Header = "Signature", SignatureId = 1, IsTabItemEnabled = true, IsTabItemSelected = true, Signature = new StrokeCollection() });
            }

            foreach (var signature in signatures.OrderBy(s => s.SignatureId))
            {
                var tab = new SignatureTabItem { Header = "Signature " + signature.SignatureId, SignatureId = (int)signature.SignatureId, IsTabItemEnabled = signature.IsEnabled, Signature = new StrokeCollection() };
                if (signature.Signature != null && signature.Signature.Length > 0)
                {
                    using (var stream = new MemoryStream(signature.Signature))
                    {
                        tab.Signature = new StrokeCollection(stream);
                    }
                }

                this.model.AddSignatureTab(tab);
            }

            this.model.SignatureTab.First().IsTabItemSelected = true;
            this.model.IsSaveFormEnabled = this.model.SignatureTab.Any(s => s.IsTabItemEnabled);
            this.model.IsDeleteEnabled = sequence != null;
        }

        /// <summary>
        /// Replaces each [TABLE-COLUMN] of the form text with the chart's value; unknown fields stay
        /// as they are.
        /// </summary>
        private string FillCustomFields(string text)
        {
            var fields = new HashSet<string>(CustomFieldPattern.Matches(text).Cast<Match>().Select(m => m.Groups[1].Value.ToUpper()));
            if (fields.Count == 0)
            {
                return text;
            }

            var values = this.activityLogService.GetCustomFormResult(fields);
            if (values == null)
            {
                return text;
            }

            var valuesByField = values.ToDictionary(v => v.Key.ToUpper(), v => v.Value);
            return CustomFieldPattern.Replace(text, m => valuesByField.ContainsKey(m.Groups[1].Value.ToUpper()) ? valuesByField[m.Groups[1].Value.ToUpper()] : m.Value);
        }

        /// <summary>
        /// Saves the form and every signature tab; a locked form can no longer be signed.
        /// </summary>
        private void SaveForm(bool isLocked)
        {
            using (new Tracer("NonPdfSignatureController-SaveForm"))
            {
                var now = DateTime.Now;
                if (this.sequence == null)
                {
                    this.sequence = this.activityLogService.GetSignatureFormSequence(this.chartDetails.PRID, this.formId).GetValueOrDefault() + 1;
                }
                else
                {
                    this.activityLogService.DeleteSignature(this.formId, this.chartDetails.PRID, this.sequence);
                }

                var formRow = this.activityLogService.GetEditableForms(null);
                formRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                formRow["FORM_ID"] = this.formId;
                formRow[ColumnStringDeclarations.SEQ] = this.sequence;
                formRow[ColumnStringDeclarations.DT] = now;
                formRow[ColumnStringDeclarations.LOCKFORM] = isLocked ? 1 : 0;
                formRow[StringDeclarations.TEXT] = this.model.FormText;
                this.activityLogService.SaveTable(formRow, TableStringDeclarations.PR_FORMS_CUSTOM, ColumnStringDeclarations.SQL_PR_FORMS_CUSTOM_ID, ColumnStringDeclarations.SQL_PR_FORMS_CUSTOM_ID);

                foreach (var tab in this.model.SignatureTab)
                {
                    var signatureRow = this.activityLogService.GetEditableSignature(null);
                    signatureRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    signatureRow["FORM_ID"] = this.formId;
                    signatureRow[ColumnStringDeclarations.SEQ] = this.sequence;
                    signatureRow[ColumnStringDeclarations.SIGNATURE_ID] = tab.SignatureId;
                    signatureRow[ColumnStringDeclarations.DT] = now;
                    signatureRow[ColumnStringDeclarations.LOCKFORM] = isLocked || !tab.IsTabItemEnabled ? 1 : 0;
                    signatureRow[ColumnStringDeclarations.SIGNATURE] = SignatureBytes(tab.Signature);
                    signatureRow["IMAGEDATA"] = this.model.GetImageData != null ? this.model.GetImageData(tab) : null;
                    this.activityLogService.SaveTable(signatureRow, TableStringDeclarations.PR_FORMS_SIGNATURE, ColumnStringDeclarations.SQL_PR_FORMS_SIGNATURE_ID, ColumnStringDeclarations.SQL_PR_FORMS_SIGNATURE_ID);
                    tab.IsTabItemEnabled = !isLocked && tab.IsTabItemEnabled;
                }

                this.RefreshSavedForms();
                this.model.IsSaveFormEnabled = !isLocked;
                this.model.IsDeleteEnabled = true;
            }
        }

        /// <summary>
        /// Gives the ink of a signature in the serialized format, or null for no strokes.
        /// </summary>
        internal static byte[] SignatureBytes(StrokeCollection signature)
        {
            if (signature == null || signature.Count == 0)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                signature.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Clears the strokes of the tabs that are not locked.
        /// </summary>
        private void ClearForm()
        {
            this.model.SignatureTab.Where(s => s.IsTabItemEnabled).ForEach(s => s.Signature = new StrokeCollection());
        }

        /// <summary>
        /// Deletes the saved form with its signatures after the user confirms.
        /// </summary>
        private void DeleteForm()
        {
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information) != CustomDialogResult.Yes)
            {
                return;
            }

            this.activityLogService.DeleteSignature(this.formId, this.chartDetails.PRID, this.sequence);
            this.formId = null;
            this.sequence = null;
            this.model.FormText = string.Empty;
            this.model.SignatureTab.Clear();
            this.model.IsDeleteEnabled = false;
            this.RefreshSavedForms();
        }

        /// <summary>
        /// Reloads the list of the chart's saved forms.
        /// </summary>
        private void RefreshSavedForms()
        {
            var savedForms = Lookups[ColumnStringDeclarations.SAVEDFORM];
            savedForms.Clear();
            this.activityLogService.GetSavedFormLookup(this.chartDetails.PRID).ForEach(l => savedForms.Add(l));
        }

        /// <summary>
        /// Adds a combo box property of the form row bound to a lookup.
        /// </summary>
        private void AddPropertyForComboBox(string propertyName, string lookupType, string lookupForProperty)
        {
            var tableName = TableStringDeclarations.TB_PRFORMS_CUSTOM.ToUpper();
            var table = this.model.Tables.Properties.Where(p => p.Name == tableName).FirstOrDefault().Getter(this.model.Tables) as DynamicModel;
            table.Property(propertyName, typeof(LookupValue),
                () => Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM][lookupForProperty])).FirstOrDefault(),
                s =>
                {
                    Tables[TableStringDeclarations.TB_PRFORMS_CUSTOM][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
        }

        #endregion
    }
}
