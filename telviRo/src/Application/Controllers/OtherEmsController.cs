/*
 * Runs a dialog for editing the other-EMS agency entries attached to one record. On construction
 * it loads two lookups, wraps the row it was given, fetches the stored agency entries and wires
 * the save, cancel and search commands onto the view model. Search opens a search window over two
 * shared collections, lookupForSearch and lookupToSave, then rebuilds the semicolon-joined display
 * text from lookupToSave. Save closes the dialog and writes each entry through the scene service,
 * updating or inserting. Cancel compares the row and the text with stored values and asks before
 * discarding changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using System.Collections.Generic;
using telviRo.Data.Repositories;
using System.Windows.Threading;

namespace telviRo.Application.Controllers
{
    public class OtherEmsController : Framework.Controller
    {    
        OtherEmsViewModel model;
        IMessageBoxService messageBoxService;
        ILookupService lookupService;
        ISceneService sceneService;
        private TableRow otherEMSInformation;
        /// <summary>
        /// Keyed by lookup name and filled in AttachModel; the combo-box getter built in
        /// AddPropertyForComboBox searches these lists.
        /// </summary>
        Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Holds the PR_OTHER_EMS row passed to the constructor, and the rest of the class reads
        /// and writes that row through this dictionary.
        /// </summary>
        Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private ChartDetails chartDetails;
        private IView parentWindow;
        public Nullable<decimal> PRID;
        /// <summary>
        /// Candidate entries handed to the search window; set to null by a confirmed cancel so the
        /// next search rebuilds it from the model.
        /// </summary>
        private ObservableCollection<object> lookupForSearch;
        /// <summary>
        /// Selected entries, shared by the search window, the display text and the save; a
        /// confirmed cancel sets it to null.
        /// </summary>
        private ObservableCollection<object> lookupToSave;
        private object[] originalLookupToSave;
       
        /// <summary>
        /// Factory that builds a new search controller from the candidate and selected collections
        /// each time a search runs.
        /// </summary>
        private Func<ObservableCollection<object>,ObservableCollection<object>, PMHXMedsAllergySearchController> lazySearchController;

        /// <summary>
        /// The model is fully populated when the constructor returns, because AttachModel runs here
        /// after every dependency is stored.
        /// </summary>
        public OtherEmsController(OtherEmsViewModel model, ILookupService lookupService,
            IMessageBoxService messageBoxService, ISceneService sceneService, Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazySearchController
            ,TableRow otherEMSInformation)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.otherEMSInformation = otherEMSInformation;
            this.sceneService = sceneService;
            this.lazySearchController = lazySearchController;
            AttachModel();
        }

        internal void AttachModel()
        {
            // The other-EMS list comes from the filtered lookup call, while the type-of-service
            // list uses the unfiltered one.
            Lookups[LookupStringDeclarations.OTHEREMS]
                = new ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.OTHEREMS));
            Lookups[LookupStringDeclarations.TYPEOFSERVICE]
                = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.TYPEOFSERVICE));
            Tables[TableStringDeclarations.PR_OTHER_EMS] = otherEMSInformation;

            // Fill Grid view on initial Load 
            if (Tables[TableStringDeclarations.PR_OTHER_EMS].RowState == TableRowState.Updated ||
                Tables[TableStringDeclarations.PR_OTHER_EMS].RowState == TableRowState.Original)
            {
                // Only a row in Updated or Original state carries a stored id worth fetching;
                // GetOtherEmsFieldDetails below fetches again anyway and replaces this result.
                model.OtherEmsDetails = sceneService.GetOtherEmsAgenciesDetails
                    (otherEMSInformation["PRID"].GetDecimal(),
                    otherEMSInformation["SQL_PR_OTHER_EMS_ID"].GetDecimal());
            }

            // The table must be registered on model.Tables before AddComboBoxProperty, which finds
            // it there by name.
            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => model.Lookups.AddLookupsProperty(t.Key, t.Value));
            AddComboBoxProperty();
            GetOtherEmsFieldDetails();
            model.SaveCommand = new RelayCommand<OtherEmsViewModel>((o) => SaveCommand());
            model.CancelCommand = new RelayCommand<OtherEmsViewModel>((o) => CancelCommand());
            model.SearchOtherEmsCommand = new RelayCommand<OtherEmsViewModel>(o => SearchOtherEms(model));
            
        }

        /// <summary>
        /// Each record's Scode picks where its Id goes: "u" moves Id into UnitId and clears Coded,
        /// "e" does the reverse, and "s" copies Name into EmsName as free text. For example, Scode
        /// "e" with Id 42 gives Coded 42 and UnitId null.
        /// </summary>
        private void SaveOtherEmsDetails(ObservableCollection<object> modifiedRecord)
        {
            // Marking the row Updated also makes a later SearchOtherEms reuse the current
            // collections instead of rebuilding them.
            Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.PRID] = otherEMSInformation[ColumnStringDeclarations.PRID].SafeConvert<decimal>();
            Tables[TableStringDeclarations.PR_OTHER_EMS].RowState = TableRowState.Updated;

            if (modifiedRecord != null)
            {
                foreach (OtherEmsDetail record in modifiedRecord)
                {
                    if (record.Scode == "u")
                    {
                        record.UnitId = record.Id;
                        record.Coded = null;
                    }
                    else if (record.Scode == "e")
                    {
                        record.Coded = record.Id;
                        record.UnitId = null;
                    }
                    else if (record.Scode == "s")
                    {
                        record.EmsName = record.Name;
                    }

                    // Each record is given the SqlId of the last loaded entry whose SqlId is
                    // positive. With loaded ids 5 and 9, every record gets 9 and goes to the
                    // update path. Replacing lookupToSave here leaves the loop alone, because the
                    // loop enumerates the argument.
                    if (model.OtherEmsDetails.Count() > 0)
                    {
                        lookupToSave = new ObservableCollection<object>(model.OtherEmsDetails);
                        foreach (var item in lookupToSave)
                        {
                            var sqlId = ((OtherEmsDetail)item).SqlId;
                            if (sqlId > 0)
                            {
                                record.SqlId = sqlId.SafeConvert<int>();
                            }
                        }
                    }
                        
                    // An empty agency number is saved as null, not as an empty string.
                    record.AgencyNumber = (!string.IsNullOrEmpty(Convert.ToString(Tables[TableStringDeclarations.PR_OTHER_EMS]
                        [ColumnStringDeclarations.AGENCY_NUMBER]))) ? Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.AGENCY_NUMBER].ToSafeString() : null;
                    // A type of service of zero or less is saved as null.
                    record.TypeofService = (Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.TYPE_OF_SERVICE].GetDecimal() > 0) ?
                        Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.TYPE_OF_SERVICE].GetDecimal() : (decimal?)null;

                    // A positive SqlId means a stored entry exists, so it is updated; any other
                    // value inserts a new entry.
                    if (record.SqlId > 0)
                    {
                        sceneService.UpdateOtherEmsDetails(otherEMSInformation[ColumnStringDeclarations.PRID].SafeConvert<decimal?>(),
                            record.Coded, record.EmsName, record.UnitId, record.AgencyNumber, record.TypeofService, record.SqlId);
                    }
                    else
                    {
                        sceneService.InsertOtherEmsDetails(otherEMSInformation[ColumnStringDeclarations.PRID].SafeConvert<decimal?>(),
                            record.Coded, record.EmsName, record.UnitId, record.AgencyNumber, record.TypeofService);
                    }
                }
            }
            else
            {
                //No changes done
                OtherEmsDetail otherEmsDetail = new OtherEmsDetail();
                // With no entry list, one entry is still inserted with only the row's agency
                // number and type of service; Coded, EmsName and UnitId keep the defaults of a new
                // OtherEmsDetail.
                Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.PRID] = otherEMSInformation[ColumnStringDeclarations.PRID].SafeConvert<decimal>();

                otherEmsDetail.TypeofService = (Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.TYPE_OF_SERVICE].GetDecimal() > 0) ?
                            Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.TYPE_OF_SERVICE].GetDecimal() : (decimal?)null;
                // Unlike the loop above, this passes an empty agency number through as
                // ToSafeString returns it.
                otherEmsDetail.AgencyNumber = Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.AGENCY_NUMBER].ToSafeString();

                    sceneService.InsertOtherEmsDetails(otherEMSInformation[ColumnStringDeclarations.PRID].SafeConvert<decimal?>(),
                        otherEmsDetail.Coded, otherEmsDetail.EmsName, otherEmsDetail.UnitId, otherEmsDetail.AgencyNumber, otherEmsDetail.TypeofService);
            }
        }

        /// <summary>
        /// The dialog is closed before anything is written, so the save runs after the window is
        /// gone.
        /// </summary>
        private void SaveCommand()
        {
            model.Close();
            // User removes the text and Savecommand the changes
            if (model.OtherEmsDetails != null && model.OtherEmsDetails.Count() > 0)
            {
                // When no search has filled lookupToSave, the loaded entries are used, so the
                // existing entries are saved again with the current row fields.
                if (lookupToSave == null || !(lookupToSave.Count() > 0))
                {
                    lookupToSave = new ObservableCollection<object>(model.OtherEmsDetails);
                }

                if (string.IsNullOrEmpty(model.OtherEmsText))
                {
                    //EmsName drop down changes 
                    foreach (var item in lookupToSave)
                    {
                        ((OtherEmsDetail)item).Name = null;
                        ((OtherEmsDetail)item).Id = 0;
                    }                    
                }
            }
            // lookupToSave is still null when nothing was loaded and no search ran, and that sends
            // the save to the insert-only branch.
            SaveOtherEmsDetails(lookupToSave);
        }

        /// <summary>
        /// The prompt appears only when the row or the text differs; Yes discards the row changes,
        /// drops both collections and closes the dialog, while No leaves the dialog open.
        /// </summary>
        private void CancelCommand()
        {
            if (IsRowModified() || IsEmsModified())
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.Confirmation,
                    MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_OTHER_EMS].RejectChanges();
                    lookupForSearch = null;
                    lookupToSave = null;
                    model.Close();
                }
            }
           else
            model.Close();
            
        }

        /// <summary>
        /// Reloads the entries using the PRID held in the row, derives the display text from them
        /// and exposes the service's search list for the search window.
        /// </summary>
        private void GetOtherEmsFieldDetails()
        {
            model.OtherEmsDetails = sceneService.GetOtherEmsAgenciesDetails(Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.PRID].GetDecimal(),
                otherEMSInformation["SQL_PR_OTHER_EMS_ID"].GetDecimal());
            model.OtherEmsText = SetOtherEmsText(model.OtherEmsDetails);
            model.SearchOtherEmsDetails = sceneService.OtherEmsSearchDetails;
        }

        /// <summary>
        /// Joins the entry names with ";". Names "A", null and "B" give "A", then "A;", then
        /// "A;;B". A null first name is skipped, because the next name replaces the still-empty
        /// text, and an empty list gives an empty string.
        /// </summary>
        private string SetOtherEmsText(ObservableCollection<OtherEmsDetail> modifiedRecord)
        {
            using (new Tracer("FollowupController-SetDignosisText"))
            {
                string DiagText = String.Empty;
                foreach (OtherEmsDetail Item in modifiedRecord)
                {
                    string Text = Item.Name;
                    if (string.IsNullOrEmpty(DiagText))
                    {
                        DiagText = Text;
                    }
                    else
                    {
                        DiagText = DiagText + ";" + Text;
                    }
                }
                return DiagText;
            }
        }

        private bool IsEmsModified()
        {
            // The display text is compared with the names stored by the service, not with the
            // loaded entries.
            string OtherEMSNameText = model.OtherEmsText.ToSafeString();
            bool IsDifferent = false;
            ObservableCollection<OtherEmsDetail> emsDetails = sceneService.GetEmsNamedetails(Tables[TableStringDeclarations.PR_OTHER_EMS][ColumnStringDeclarations.PRID].GetDecimal(),
                otherEMSInformation["SQL_PR_OTHER_EMS_ID"].GetDecimal());

            if (emsDetails.Count() > 0)
            {
                // One stored name that differs from the whole text is enough: stored names "A" and
                // "B" against the text "A;B" count as modified.
                if (emsDetails.Any(r => r.Name != OtherEMSNameText))
                {
                    IsDifferent = true;
                }
            }
            else
            {
                // With nothing stored, any non-blank text counts as a change.
                if (!string.IsNullOrWhiteSpace(OtherEMSNameText))
                {
                    IsDifferent = true;
                }
            }

            return IsDifferent;
        }

        /// <summary>
        /// Compares each property's original and current value as strings and returns true on the
        /// first difference.
        /// </summary>
        private bool IsRowModified()
        {
            object OldValue = null, NewValue = null;

            for (int i = 0; i < Tables[TableStringDeclarations.PR_OTHER_EMS].PropertyNames.Length; i++)
            {
                OldValue = Tables[TableStringDeclarations.PR_OTHER_EMS].GetOriginalValue(Tables[TableStringDeclarations.PR_OTHER_EMS].PropertyNames[i]);

                NewValue = Tables[TableStringDeclarations.PR_OTHER_EMS][Tables[TableStringDeclarations.PR_OTHER_EMS].PropertyNames[i]];
                if (NewValue != null)
                {
                    // PRID is skipped because a save overwrites it. A property whose current value
                    // is null is also skipped, so clearing a field to null is not seen as a
                    // change.
                    if (Tables[TableStringDeclarations.PR_OTHER_EMS].PropertyNames[i] != ColumnStringDeclarations.PRID &&
                        OldValue.ToSafeString() != NewValue.ToSafeString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a computed property to the table's dynamic model. Its getter returns the
        /// LookupValue whose Value matches the column, and its setter writes that Value back, or
        /// null when cleared. It raises change events for both properties so the combo box and the
        /// raw column stay in step.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Both dictionaries are then indexed with the upper-cased names, so their keys must
            // match in upper case.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            IPropertyDefinition GetProperty = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            DynamicModel drugTable = GetProperty.Getter(tables) as DynamicModel;
            drugTable.Property(propertyName, typeof(LookupValue),
                () => Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(),
                (s) =>
                {
                    Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    drugTable.RaisePropertyChangedEvent(propertyName);
                    drugTable.RaisePropertyChangedEvent(lookupForProperty);
                });
        }

        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_OTHER_EMS, PropertyStringDeclarations.TYPEOFSERVICEVALUE, LookupStringDeclarations.TYPEOFSERVICE, ColumnStringDeclarations.TYPE_OF_SERVICE);
        }

        private void SearchOtherEms(OtherEmsViewModel model)
        {
            // An Updated row means a search or save already filled the collections, so they are
            // reused to carry earlier picks into the window. Otherwise they are rebuilt from the
            // model.
            if (Tables[TableStringDeclarations.PR_OTHER_EMS].RowState != TableRowState.Updated)
            {
                lookupForSearch = new ObservableCollection<object>(this.model.SearchOtherEmsDetails);
                lookupToSave = new ObservableCollection<object>(this.model.OtherEmsDetails);

                //If user removes the text without saving and again search button is clicked then removing other ems from list to load the searching window is blank
                if (lookupToSave.Count() == 1 && ((OtherEmsDetail)lookupToSave.FirstOrDefault()).Name == null)
                {
                    lookupToSave.Clear();
                }
                    
            }

            // The window receives both collections, and the display text below is rebuilt from
            // what lookupToSave holds once the window closes.
            var response = lazySearchController(lookupForSearch, lookupToSave).ShowWindow
                        (parentWindow, "Other Ems - Search", false, false, null, true, false);

            // Only a true dialog result changes the text; closing or cancelling the window leaves
            // it as it was.
            if (response.HasValue && response.Value)
            {
                if (lookupToSave != null) 
                {
                    this.model.OtherEmsText = null;
                    string diagText = string.Empty;

                    foreach (var item in lookupToSave)
                    {
                        if (string.IsNullOrEmpty(diagText))
                        {
                            diagText = ((OtherEmsDetail)item).Name.ToSafeString();
                        }
                        else
                        {
                            diagText = diagText + ";" + ((OtherEmsDetail)item).Name.ToSafeString();
                        }
                        // The text is set and the row marked Updated inside the loop, so an empty
                        // lookupToSave leaves OtherEmsText null and the row state unchanged.
                        this.model.OtherEmsText = diagText.ToSafeString();
                        Tables[TableStringDeclarations.PR_OTHER_EMS].RowState = TableRowState.Updated;
                    }                   
                }
            }
        }
        /// <summary>
        /// Sets the title and shows the dialog modally, returning true only when the dialog itself
        /// returns true.
        /// </summary>
        public Nullable<bool> ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;
            if (model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            return false;
        }
    }
}
