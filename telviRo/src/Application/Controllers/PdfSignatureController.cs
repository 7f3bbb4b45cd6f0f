/*
 * Drives the window where a PDF form is signed. AttachModel must be called first; it loads the
 * blank-form and saved-form lists and a working row that only holds the two combo selections. A
 * selection written into that row fires a column listener, which calls ShowForm. ShowForm sets the
 * formId and sequence state, and the save, lock and delete commands read that state to decide
 * whether they can run. SaveForm inserts a new signed form or updates the shown one, then reloads
 * the saved-form list. DeleteForm removes the shown form and clears that state.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Ink;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Services.Interfaces;

    /// <summary>
    /// Controller of the PDF signature forms of the chart: the crew picks a PDF form, whose page
    /// image is shown, and signs over it; a saved form is opened again from the saved forms. A
    /// signed form is kept in PR_FORMS_CUSTOM_PDF, numbered by a sequence per chart and form.
    /// </summary>
    public class PdfSignatureController : Controller
    {
        #region Variables

        private IActivityLogService activityLogService;
        private ILookupService lookupService;
        private IMessageBoxService messageBoxService;
        private ChartDetails chartDetails;
        private PdfSignatureViewModel model;
        /// <summary>
        /// Holds two entries: the PDFFORM list of blank forms and the SAVEDFORM list of the chart's
        /// saved forms.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Holds only the working TB_PRFORM_CUSTOM_PDF row, whose BLANKFORM and SAVEDFORM columns
        /// carry the combo selections.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// The form shown and its sequence; no sequence means the form is not saved yet.
        /// </summary>
        private decimal? formId;
        private decimal? sequence;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfSignatureController class.
        /// </summary>
        public PdfSignatureController(IActivityLogService activityLogService, ILookupService lookupService, IMessageBoxService messageBoxService, ChartDetails chartDetails)
        {
            this.activityLogService = activityLogService;
            this.lookupService = lookupService;
            this.messageBoxService = messageBoxService;
            this.chartDetails = chartDetails;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches the lists of PDF forms and saved forms and the commands to the model.
        /// </summary>
        /// <param name="model">The PDF signature view model.</param>
        public void AttachModel(PdfSignatureViewModel model)
        {
            this.model = model;
            Lookups[LookupStringDeclarations.PDFFORM] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.PDFFORM));
            Lookups[ColumnStringDeclarations.SAVEDFORM] = new ObservableCollection<object>(this.activityLogService.GetSavedPdfFormLookup(this.chartDetails.PRID));
            // A new editable row with no saved row behind it; it serves as the holder for the
            // selections.
            Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF] = this.activityLogService.GetEditableCustomPdfForm(null);

            Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
            this.AddPropertyForComboBox(PropertyStringDeclarations.FORMSVALUE, LookupStringDeclarations.PDFFORM, ColumnStringDeclarations.BLANKFORM);
            // SAVEDFORM is used both as the lookup key and as the column of the working row.
            this.AddPropertyForComboBox(PropertyStringDeclarations.SAVEDFORMVALUE, ColumnStringDeclarations.SAVEDFORM, ColumnStringDeclarations.SAVEDFORM);

            // Save and Lock need a shown form plus the matching model flag. Delete needs a
            // sequence, meaning the shown form is already saved.
            this.model.SaveFormCommand = new RelayCommand<PdfSignatureViewModel>(o => this.SaveForm(false), o => this.formId != null && this.model.IsPdfEnabled);
            this.model.LockFormCommand = new RelayCommand<PdfSignatureViewModel>(o => this.SaveForm(true), o => this.formId != null && this.model.IsLockEnabled);
            this.model.ClearFormCommand = new RelayCommand<PdfSignatureViewModel>(o => this.model.PdfSignature = new StrokeCollection(), o => this.model.IsClearEnabled);
            this.model.DeleteFormCommand = new RelayCommand<PdfSignatureViewModel>(o => this.DeleteForm(), o => this.sequence != null);

            // A combo setter writes the column, and these listeners react to the change by showing
            // the picked form.
            AddWeakEventListener(Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF], this.OnBlankFormChanged, ColumnStringDeclarations.BLANKFORM);
            AddWeakEventListener(Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF], this.OnSavedFormChanged, ColumnStringDeclarations.SAVEDFORM);
        }

        /// <summary>
        /// A PDF form picked: its page is shown to be signed.
        /// </summary>
        private void OnBlankFormChanged(object sender, PropertyChangedEventArgs args)
        {
            var blankForm = Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF][ColumnStringDeclarations.BLANKFORM];
            // A cleared selection leaves the shown form as it is.
            if (blankForm != null)
            {
                // A blank form is shown with no sequence and no signature, so a later save treats
                // it as new.
                this.ShowForm(blankForm.GetDecimal(), null, null);
            }
        }

        /// <summary>
        /// A saved form picked: its page and signature are shown again.
        /// </summary>
        private void OnSavedFormChanged(object sender, PropertyChangedEventArgs args)
        {
            var savedForm = Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF][ColumnStringDeclarations.SAVEDFORM];
            if (string.IsNullOrEmpty(savedForm.ToSafeString()))
            {
                return;
            }

            // The saved-form value is the SQL_PR_FORMS_CUSTOM_PDF_ID of the saved row. FORM_ID and
            // SEQ are read from that row, and if no row is found nothing is shown.
            var formRow = this.activityLogService.GetDataTable(TableStringDeclarations.PR_FORMS_CUSTOM_PDF, new Dictionary<string, object> { { "SQL_PR_FORMS_CUSTOM_PDF_ID", savedForm } }).Rows.Cast<DataRow>().FirstOrDefault();
            if (formRow != null)
            {
                decimal savedFormId = formRow["FORM_ID"].GetDecimal();
                decimal savedSequence = formRow[ColumnStringDeclarations.SEQ].GetDecimal();
                this.ShowForm(savedFormId, savedSequence, this.activityLogService.GetPdfSignature(this.chartDetails.PRID, savedFormId, savedSequence));
            }
        }

        /// <summary>
        /// Shows the page of a form with its saved signature, or with none.
        /// </summary>
        private void ShowForm(decimal formId, decimal? sequence, PdfSignature signature)
        {
            // This state is set first; the command CanExecute checks and SaveForm/DeleteForm rely
            // on it.
            this.formId = formId;
            this.sequence = sequence;
            var form = this.activityLogService.GetFormImage(formId);
            // With no form row, the page image is null and the name is empty.
            this.model.FormImage = form != null ? form["IMAGE"] as byte[] : null;
            this.model.FormText = form != null ? form[ColumnStringDeclarations.NAME].ToSafeString() : string.Empty;
            this.model.IsPdfSelected = true;
            // A new form can be signed. A saved one can be signed only when its signature's
            // IsEnabled allows it, which SaveForm clears on lock.
            this.model.IsPdfEnabled = signature == null || signature.IsEnabled;

            var strokes = new StrokeCollection();
            // The saved bytes are read back as ink strokes through StrokeCollection's stream
            // constructor. Null or empty bytes leave an empty collection.
            if (signature != null && signature.Signature != null && signature.Signature.Length > 0)
            {
                using (var stream = new MemoryStream(signature.Signature))
                {
                    strokes = new StrokeCollection(stream);
                }
            }

            this.model.PdfSignature = strokes;
            // Loading strokes is not an edit, so the changed flag is reset after the strokes are
            // replaced.
            this.model.IsPdfSignatureChanged = false;
            this.model.IsSaveFormEnabled = this.model.IsPdfEnabled;
            this.model.IsDeleteEnabled = sequence != null;
        }

        /// <summary>
        /// Saves the signed form; a locked form can no longer be signed.
        /// </summary>
        private void SaveForm(bool isLocked)
        {
            using (new Tracer("PdfSignatureController-SaveForm"))
            {
                // Captured before the sequence is assigned below. Checking sequence afterwards
                // would always report a saved form, so the insert/update choice depends on this
                // flag.
                bool isNewForm = this.sequence == null;
                if (isNewForm)
                {
                    // Example: the service returns 2 for this chart and form, so the new sequence
                    // is 3. A null return gives 1.
                    this.sequence = this.activityLogService.GetPdfSignatureFormSequence(this.chartDetails.PRID, this.formId).GetValueOrDefault() + 1;
                }

                var formRow = this.activityLogService.GetEditablePdfForms(null);
                // A new form gets one more than the largest id, for example 41 gives 42. A saved
                // form keeps the id found by its form, sequence and chart.
                formRow["SQL_PR_FORMS_CUSTOM_PDF_ID"] = isNewForm ? this.activityLogService.GetMaxPdfFormId() + 1 : this.activityLogService.GetPdfSignatureFormId(this.formId.Value, this.sequence.Value, this.chartDetails.PRID);
                formRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                formRow["FORM_ID"] = this.formId;
                formRow[ColumnStringDeclarations.SEQ] = this.sequence;
                formRow[ColumnStringDeclarations.DT] = DateTime.Now;
                formRow[ColumnStringDeclarations.LOCKFORM] = isLocked ? 1 : 0;
                // The strokes are stored as bytes next to the page image they were drawn over.
                formRow["image"] = NonPdfSignatureController.SignatureBytes(this.model.PdfSignature);
                formRow["IMAGEDATA"] = this.model.FormImage;
                if (isNewForm)
                {
                    this.activityLogService.SavePdfSignature(formRow);
                }
                else
                {
                    this.activityLogService.UpdatePdfSignature(formRow);
                }

                // Reloaded so that a newly saved form appears in the saved-form list.
                this.RefreshSavedForms();
                this.model.IsPdfSignatureChanged = false;
                // After a lock the form can no longer be signed or saved. Delete becomes available
                // because a sequence now exists.
                this.model.IsPdfEnabled = !isLocked;
                this.model.IsSaveFormEnabled = !isLocked;
                this.model.IsDeleteEnabled = true;
            }
        }

        /// <summary>
        /// Deletes the saved form after the user confirms.
        /// </summary>
        private void DeleteForm()
        {
            // Any answer other than Yes keeps the form.
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information) != CustomDialogResult.Yes)
            {
                return;
            }

            this.activityLogService.DeletePdfSignature(this.formId, this.chartDetails.PRID, this.sequence);
            // Clearing formId and sequence makes the Save, Lock and Delete CanExecute checks
            // return false until another form is shown.
            this.formId = null;
            this.sequence = null;
            this.model.FormImage = null;
            this.model.PdfSignature = new StrokeCollection();
            this.model.IsDeleteEnabled = false;
            this.RefreshSavedForms();
        }

        /// <summary>
        /// Reloads the list of the chart's saved forms.
        /// </summary>
        private void RefreshSavedForms()
        {
            var savedForms = Lookups[ColumnStringDeclarations.SAVEDFORM];
            // The same collection instance is cleared and refilled rather than replaced, because
            // the model's Lookups property and the combo getter both hold this instance.
            savedForms.Clear();
            this.activityLogService.GetSavedPdfFormLookup(this.chartDetails.PRID).ForEach(l => savedForms.Add(l));
        }

        /// <summary>
        /// Adds a combo box property of the form row bound to a lookup.
        /// </summary>
        private void AddPropertyForComboBox(string propertyName, string lookupType, string lookupForProperty)
        {
            var tableName = TableStringDeclarations.TB_PRFORM_CUSTOM_PDF.ToUpper();
            // The table property must already exist, so this runs only after the Tables.ForEach in
            // AttachModel; otherwise FirstOrDefault gives null and the Getter call throws.
            var table = this.model.Tables.Properties.Where(p => p.Name == tableName).FirstOrDefault().Getter(this.model.Tables) as DynamicModel;
            // Works like the neonatal APGAR combo properties. The getter matches the lookup Value
            // against the working row's column, and the setter writes the Value or null and raises
            // notices for both names. That column write is what fires the listeners set in
            // AttachModel.
            table.Property(propertyName, typeof(LookupValue),
                () => Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF][lookupForProperty])).FirstOrDefault(),
                s =>
                {
                    Tables[TableStringDeclarations.TB_PRFORM_CUSTOM_PDF][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
        }

        #endregion
    }
}
