/*
 * Runs a modal pick-list dialog. The user filters a lookup collection, moves the entries they
 * choose into a separate to-save collection, reorders them, and can add a free-text entry when
 * nothing matches. The constructor wires every view-model command and installs one filter on the
 * default view of the search collection. That filter hides any item already in the to-save
 * collection and applies the typed text using the view model's match rules. ShowWindow sets the
 * layout flags and button states from the display title and then opens the dialog, which must
 * happen after construction. The toggle command can replace the search source with a full list,
 * either filtered with the same predicate or shown as a tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.ViewModels;
using System.Windows.Data;
using telviRo.Framework.Extensions;
using System.Windows.Forms;

namespace telviRo.Application.Controllers
{
    public class PMHXMedsAllergySearchController : Controller
    {
        /// <summary>
        /// Every command, predicate and filter reads and writes dialog state through this field,
        /// not through the model argument the commands receive.
        /// </summary>
        private PMHXMedsAllergySearchViewModel pMHXMedsAllergySearchViewModel;
        /// <summary>
        /// The items offered for searching; the default collection view over this collection is
        /// what the filter narrows.
        /// </summary>
        private ObservableCollection<object> lookupForSearch;
        /// <summary>
        /// Full alternate source supplied through ShowWindow, which may be null; the toggle swaps
        /// it in, and Clear swaps it in for ICD-10 titles other than the injury-cause search.
        /// </summary>
        private ObservableCollection<object> lookupForSearchIcd9Full;
        /// <summary>
        /// The chosen items, held by reference, so Select, Deselect and Add change the caller's
        /// collection in place; the filter hides search items whose Id appears here, so each change
        /// needs a view refresh.
        /// </summary>
        private ObservableCollection<object> lookupToSave;
        /// <summary>
        /// The filtered view that OnValueChanged, SearchCommand, Select and Deselect refresh and
        /// count; the ICD-10 toggle replaces it with a view over the full list.
        /// </summary>
        private ICollectionView filterLookupValueForSearch;
        /// <summary>
        /// Keeps the previous view after the ICD-10 toggle only so that its filter predicate can be
        /// copied onto the new view.
        /// </summary>
        private ICollectionView filterLookupValueForSearchICD9;
        /// <summary>
        /// Set by Select and Deselect and read by Cancel; AddCommand leaves it unchanged, so a
        /// cancel after only adding closes without a prompt.
        /// </summary>
        private bool isRecordModified;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// When true, the to-save list may hold at most one entry: Select and Add are enabled only
        /// while it is empty.
        /// </summary>
        private bool isOpenFromPriorMedication;
        /// <summary>
        /// Criteria and %-trimmed text for the tree search; InvokeSearchPMHX recomputes both before
        /// each pass.
        /// </summary>
        private PMHXMedsAllergySearchViewModel.SearchCriteria searchCriteria = PMHXMedsAllergySearchViewModel.SearchCriteria.Contains;
        private string searchText = string.Empty;
        /// <summary>
        /// Matching leaves recorded during one tree pass, used to skip further expansion work for
        /// siblings under the same parent; cleared after every pass.
        /// </summary>
        private List<PmhxXmlNode> nodestoExpand = new List<PmhxXmlNode>();
        /// <summary>
        /// Initialize the Controller
        /// </summary>
        public PMHXMedsAllergySearchController(PMHXMedsAllergySearchViewModel model, ObservableCollection<object> lookupForSearch, ObservableCollection<object> lookupToSave, IMessageBoxService messageBoxService)
        {
            // These fields must be assigned before AttachModel, because the filter it installs and
            // the view it creates read lookupForSearch and lookupToSave.
            this.pMHXMedsAllergySearchViewModel = model;
            this.lookupForSearch = lookupForSearch;
            this.lookupToSave = lookupToSave;
            this.messageBoxService = messageBoxService;
            AttachModel();
        }
        /// <summary>
        /// sHow's the window
        /// </summary>
        /// <param name="parentWindow">parent window</param>
        /// <returns>dialog result</returns>
        public bool? ShowWindow(IView parentWindow, string displayTitle, bool icd9LayoutWithTreeView = false, bool isIcd9 = false, ObservableCollection<object> lookupForSearchIcd9Full = null, bool isOpenFromPriorMedication = false, bool isIcd10 = false)
        {
            // Only the flags and content are set here; the filter and commands were already
            // attached by the constructor.
            this.isOpenFromPriorMedication = isOpenFromPriorMedication;
            this.lookupForSearchIcd9Full = lookupForSearchIcd9Full;
            pMHXMedsAllergySearchViewModel.DisplayTitle = displayTitle;
            pMHXMedsAllergySearchViewModel.IsVisibleTreeView = icd9LayoutWithTreeView;
            pMHXMedsAllergySearchViewModel.IsVisibleListView = !icd9LayoutWithTreeView;
            pMHXMedsAllergySearchViewModel.IsIcd9 = isIcd9;
            pMHXMedsAllergySearchViewModel.IsIcd10 = isIcd10;
            pMHXMedsAllergySearchViewModel.LookupForSearch = lookupForSearch;
            pMHXMedsAllergySearchViewModel.LookupToSave = lookupToSave;
            
            /*This check condition is to hide the ADD button for the diagnosis, injury cause and procedure searches */
            if (displayTitle.Equals("Diagnosis - Search") || 
                displayTitle.Equals("Primary Cause of Injury - Search") || 
                displayTitle.Equals("Hospital Procedure - Search") || 
                displayTitle.Equals("Emergency Department Procedure - Search"))
            {
                pMHXMedsAllergySearchViewModel.IsAddButtonVisible = false;
            }
            else
            {
                pMHXMedsAllergySearchViewModel.IsAddButtonVisible = true;
            }
            
            // Add always starts disabled; only OnValueChanged or SearchCommand can enable it once
            // a search leaves no visible items.
            pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = false;
            pMHXMedsAllergySearchViewModel.ICDContent = "Not Found? Search Full ICD9 List";
            // For ICD-9 the toggle shows only in list layout. If both IsIcd9 and IsIcd10 are true,
            // the ICD-10 block runs second and its values win.
            if (pMHXMedsAllergySearchViewModel.IsIcd9)
            {
                pMHXMedsAllergySearchViewModel.IsToggleICD9ButtonVisible = (pMHXMedsAllergySearchViewModel.IsVisibleListView) ? true : false;
            }
            if (pMHXMedsAllergySearchViewModel.IsIcd10)
            {
                pMHXMedsAllergySearchViewModel.IsToggleICD9ButtonVisible = true;
                if (displayTitle.Equals("Primary Cause of Injury - Search"))
                {
                    pMHXMedsAllergySearchViewModel.ICDContent = "Search ICD-10 Injruy Codes";
                }
                else
                {
                    pMHXMedsAllergySearchViewModel.ICDContent = "Not Found? Search Full ICD10 List";
                }
            }

            // Blocks until SetDialogResult is called: Save yields true, Cancel yields false.
            return pMHXMedsAllergySearchViewModel.ShowDialog(parentWindow);
        }
        /// <summary>
        /// called when value changed
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        public void OnValueChanged(object source, PropertyChangedEventArgs args)
        {
            // Fires when FilterLookupValue changes. It re-runs the filter and then enables Add
            // only in list layout when no item remains visible. Example: typing a name that
            // matches nothing gives Count 0, so Add is enabled, unless the dialog came from prior
            // medication and an entry is already chosen.
            filterLookupValueForSearch.Refresh();
            
            // Count on the list view is the number of items passing the filter, not the size of
            // the underlying collection.
            if ((filterLookupValueForSearch as ListCollectionView).Count == 0 && pMHXMedsAllergySearchViewModel.IsVisibleListView)
            {
                if (isOpenFromPriorMedication)
                {
                    // With prior medication the single-entry limit applies, so one existing
                    // selection keeps Add disabled.
                    pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = (pMHXMedsAllergySearchViewModel.LookupToSave != null && pMHXMedsAllergySearchViewModel.LookupToSave.Count < 1);
                }
                else
                {
                    pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = true;
                }
            }
            else
            {
                pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = false;
            }
        }
        /// <summary>
        /// Attach properties and commands to viewmodel
        /// </summary>
        private void AttachModel()
        {
            using (Tracer performance = new Tracer("PMHXMedsAllergySearchController-AttachModel"))
            {
                isRecordModified = false;
                // Each command receives the view model as its parameter, but the handlers use the
                // field instead.
                pMHXMedsAllergySearchViewModel.SearchCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(SearchCommand);
                pMHXMedsAllergySearchViewModel.ClearCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(ClearCommand);
                pMHXMedsAllergySearchViewModel.AddCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(AddCommand);
                // The second delegate decides enablement. Select, Deselect, Up and Down depend on
                // current selection and list contents, so they are gated.
                pMHXMedsAllergySearchViewModel.SelectCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(SelectCommand, CanSelect);
                pMHXMedsAllergySearchViewModel.DeselectCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(DeselectCommand, CanDeselect);
                pMHXMedsAllergySearchViewModel.SaveCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(SaveCommand);
                pMHXMedsAllergySearchViewModel.CancelCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(CancelCommand);
                pMHXMedsAllergySearchViewModel.UpCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(UpCommand, CanUp);
                pMHXMedsAllergySearchViewModel.DownCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(DownCommand, CanDown);
                pMHXMedsAllergySearchViewModel.ToggleICD9ButtonCommand = new RelayCommand<PMHXMedsAllergySearchViewModel>(ToggleICD9ButtonCommand, CanToggleICD9ButtonCommand);
                // The tree nodes come from the shared context; InvokeSearchPMHX walks this same
                // collection.
                pMHXMedsAllergySearchViewModel.Icd9PMHXNodeCollection = FenveVoContext.Current.PmhxXmlNodeSearchDetails;
                // Only changes of the FilterLookupValue property invoke OnValueChanged.
                AddWeakEventListener(pMHXMedsAllergySearchViewModel, OnValueChanged, "FilterLookupValue");
                // The default view is shared with any other binding to the same collection, so the
                // filter set here applies there too.
                filterLookupValueForSearch = CollectionViewSource.GetDefaultView(lookupForSearch);
                // The predicate runs once per item on every Refresh, reading the current text and
                // to-save list each time instead of cached values.
                filterLookupValueForSearch.Filter = (o =>
                {
                    //When change the search criteria while selecting value, need to maintain the choosed one, so again taking the search criteria value and converting here//
                    string searchText = pMHXMedsAllergySearchViewModel.FilterLookupValue.ToUpper();
                    // Criteria are derived from the untrimmed uppercased text, then the %
                    // characters are stripped. Example: "%asp%" becomes "%ASP%" for the criteria
                    // and "ASP" for matching.
                    PMHXMedsAllergySearchViewModel.SearchCriteria searchCriteria = PMHXMedsAllergySearchViewModel.SelectedSearchCriteria(searchText);
                    searchText = searchText.Trim('%');
                    // This is an exact type check, so a subclass of OtherEmsDetail falls to the
                    // BasePMHXMedsAllergy branch.
                    if (o.GetType().Equals(typeof(OtherEmsDetail)))
                    {
                        bool matchFound = PMHXMedsAllergySearchViewModel.MatchFound((o as OtherEmsDetail).Name.ToUpper(), searchCriteria, searchText);
                        // Cast requires every to-save item to be an OtherEmsDetail in this branch;
                        // the query is evaluated lazily by Count below.
                        IEnumerable<OtherEmsDetail> isIdFound = lookupToSave.Cast<OtherEmsDetail>().Where(s => s.Id == (o as OtherEmsDetail).Id);

                        // With an empty filter text, every item not yet chosen is shown regardless
                        // of the match result.
                        if (!string.IsNullOrEmpty(pMHXMedsAllergySearchViewModel.FilterLookupValue))
                        {
                            return (isIdFound.Count() == 0) && matchFound;
                        }
                        else
                        {
                            return (isIdFound.Count() == 0);
                        }
                    }
                    else
                    {
                        bool matchFound = PMHXMedsAllergySearchViewModel.MatchFound((o as BasePMHXMedsAllergy).Name.ToUpper(), searchCriteria, searchText);
                        IEnumerable<BasePMHXMedsAllergy> isIdFound = lookupToSave.Cast<BasePMHXMedsAllergy>().Where(s => s.Id == (o as BasePMHXMedsAllergy).Id);
                        // Looks for a chosen item that shares this item's Id when that Id is 0.
                        BasePMHXMedsAllergy selectedLookupItem = isIdFound.Where(S => S.Id == Convert.ToDecimal(0)).FirstOrDefault();

                        // Custom entries all carry Id 0, so matching by Id would hide every Id-0
                        // item once one is chosen; identity switches to Scode instead. Example:
                        // two Id-0 items with different Scode values stay distinct.
                        if (selectedLookupItem != null && selectedLookupItem.Id == 0)
                        {// selection of custom allergy option is not allowing again to add same custom allergy, as every time while adding custom allergy its Id will be 0, so that filtering based on scode, 
                            // This cast requires every to-save item to be a PMHX.
                            isIdFound = lookupToSave.Cast<PMHX>().Where(s => s.Scode == (o as PMHX).Scode);
                        }

                        if (!string.IsNullOrEmpty(pMHXMedsAllergySearchViewModel.FilterLookupValue))
                        {
                            return (isIdFound.Count() == 0) && matchFound;
                        }
                        else
                        {
                            return (isIdFound.Count() == 0);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Search Command, enables the Add button when nothing matches the search
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        public void SearchCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Applies the same Add rule as OnValueChanged, but without refreshing and without the
            // list-layout check, so it counts the result of the last refresh.
            if ((filterLookupValueForSearch as ListCollectionView).Count == 0)
            {
                if (isOpenFromPriorMedication)
                {
                    pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = (pMHXMedsAllergySearchViewModel.LookupToSave != null && pMHXMedsAllergySearchViewModel.LookupToSave.Count < 1);
                }
                else
                {
                    pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = true;
                }
            }
            else
            {
                pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = false;
            }
        }
        /// <summary>
        /// This is to toggle the icd9 view
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void ToggleICD9ButtonCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Switches to the tree with the full list. For ICD-10 the layout is put back to list,
            // and the filtered view is rebuilt over the full collection with the same predicate,
            // so chosen items stay hidden and text matching still applies.
            pMHXMedsAllergySearchViewModel.IsVisibleTreeView = true;
            pMHXMedsAllergySearchViewModel.IsVisibleListView = false;
            pMHXMedsAllergySearchViewModel.LookupForSearch = lookupForSearchIcd9Full;
            if (pMHXMedsAllergySearchViewModel.IsIcd10)
            {
                pMHXMedsAllergySearchViewModel.FilterLookupValue = string.Empty;
                pMHXMedsAllergySearchViewModel.IsVisibleTreeView = false;
                pMHXMedsAllergySearchViewModel.IsVisibleListView = true;
                pMHXMedsAllergySearchViewModel.IsIcd9 = false;
                // The old view is kept only so its filter delegate can be reassigned; afterwards,
                // refreshes and counts everywhere use the new view.
                this.filterLookupValueForSearchICD9 = filterLookupValueForSearch;
                filterLookupValueForSearch = CollectionViewSource.GetDefaultView(lookupForSearchIcd9Full);
                filterLookupValueForSearch.Filter = this.filterLookupValueForSearchICD9.Filter;               
            }
        }
        /// <summary>
        /// This is to toggle the icd9 view
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private bool CanToggleICD9ButtonCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Always enabled; visibility is governed by IsToggleICD9ButtonVisible instead.
            return true;
        }
        /// <summary>
        /// Invoke the search pmhx
        /// </summary>
        private void InvokeSearchPMHX()
        {
            // Shows a wait cursor for the whole pass, because the tree walk below is recursive
            // over every node.
            Cursor.Current = Cursors.WaitCursor;
            // The list view is refreshed only in list layout, but the tree is searched on every
            // call.
            if (pMHXMedsAllergySearchViewModel.IsVisibleListView)
            {
                filterLookupValueForSearch.Refresh();
            }

            // As in the list filter, criteria come from the untrimmed text, but here the text is
            // not uppercased before matching.
            searchCriteria = PMHXMedsAllergySearchViewModel.SelectedSearchCriteria(pMHXMedsAllergySearchViewModel.FilterLookupValue);
            searchText = pMHXMedsAllergySearchViewModel.FilterLookupValue.Trim('%');
            SearchTextInNode(pMHXMedsAllergySearchViewModel.Icd9PMHXNodeCollection);
            // Clearing after the pass makes the next call start with no recorded matches.
            nodestoExpand.Clear();
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Search the text in node
        /// </summary>
        /// <param name="childs">only childs</param>
        private void SearchTextInNode(IEnumerable<PmhxXmlNode> childs)
        {
            // Recursively sets expansion and visibility. A non-leaf is collapsed and its children
            // searched; a matching leaf expands its direct parent and is recorded. Example: parent
            // P with leaves "ASTHMA" and "ASTHMA MILD", text "ASTHMA": the first leaf expands P,
            // the second skips the block, yet both end visible.
            if (childs != null)
            {
                childs.ForEach(c =>
                {
                    // The c.IsLeaf term makes the count always 0 for non-leaf nodes, so only
                    // leaves are skipped once a sibling has matched.
                    if (nodestoExpand.Where(p => p.ParentId.Equals(c.ParentId) && c.IsLeaf).Count() == 0)
                    {
                        if (!string.IsNullOrEmpty(searchText) && c.IsLeaf && PMHXMedsAllergySearchViewModel.MatchFound(c.Name, searchCriteria, searchText))
                        {
                            // Only the direct parent is expanded, and a matching leaf needs a
                            // non-null Parent.
                            c.Parent.IsExpanded = true;
                            nodestoExpand.Add(c);
                        }
                        else
                        {
                            c.IsExpanded = false;
                            SearchTextInNode(c.Childs);
                        }
                    }
                    // Computed after recursion, so a node whose child leaf matched has already
                    // been re-expanded and stays visible.
                    c.IsVisible = string.IsNullOrEmpty(searchText) || c.IsExpanded;
                    if (c.IsLeaf)
                    {
                        // Leaves ignore the rule above; their visibility depends solely on the
                        // match result.
                        c.IsVisible = PMHXMedsAllergySearchViewModel.MatchFound(c.Name, searchCriteria, searchText);
                    }
                });
            }
        }
        /// <summary>
        /// Clear Command, reset the search criteria
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void ClearCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Assigning null first makes the next assignment a change of value, even when the same
            // collection is set again.
            pMHXMedsAllergySearchViewModel.LookupForSearch = null;
            pMHXMedsAllergySearchViewModel.LookupForSearch = lookupForSearch;
            // For ICD-10, titles other than the injury-cause search show the full list. The
            // filtered view field is left as it is.
            if (pMHXMedsAllergySearchViewModel.IsIcd10)
            {
               if (pMHXMedsAllergySearchViewModel.DisplayTitle == "Primary Cause of Injury - Search")
               {
                    pMHXMedsAllergySearchViewModel.LookupForSearch = lookupForSearch;
               }
               else
               {
                    pMHXMedsAllergySearchViewModel.LookupForSearch = lookupForSearchIcd9Full;
               }
                
            }
            // Resets the to-save binding the same way; the collection itself keeps its chosen
            // items.
            pMHXMedsAllergySearchViewModel.LookupToSave = null;
            pMHXMedsAllergySearchViewModel.LookupToSave = lookupToSave;
            pMHXMedsAllergySearchViewModel.FilterLookupValue = string.Empty;
            pMHXMedsAllergySearchViewModel.IsAddButtonEnabled = false;
            // Re-runs the list refresh and the tree pass with empty text.
            InvokeSearchPMHX();
        }
        /// <summary>
        /// Add Command, Adds new item to allergy and Move it to selected list
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void AddCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Builds a custom entry from the typed text, with the entry type chosen by display
            // title; titles not listed add nothing. An entry is skipped when a chosen item already
            // has the same name ignoring case, and for allergies also ignoring surrounding spaces.
            if (model.DisplayTitle == "Allergies - Search")
            {
                Allergy customAllergy = new Allergy();
                customAllergy.Name = model.FilterLookupValue;
                // Id 0 marks a custom entry; the list filter switches to Scode comparison for Id-0
                // items.
                customAllergy.Id = 0;
                customAllergy.AllergyId = 0;
                if (lookupToSave.Cast<BasePMHXMedsAllergy>().FirstOrDefault(r => r.Name.ToSafeString().ToLower().Trim().Equals(customAllergy.Name.ToLower().Trim())) == null)
                {
                    lookupToSave.Add(customAllergy);
                }
            }
            else if (model.DisplayTitle == "Past Medical History - Search")
            {
                PMHX customPmhx = new PMHX();
                customPmhx.Name = model.FilterLookupValue;
                if (pMHXMedsAllergySearchViewModel.IsIcd9)
                {
                    // The ICD entry type depends on which layout is visible at the moment of
                    // adding.
                    customPmhx.Id = new decimal(-99);
                    customPmhx.PmhxId = -99;
                    customPmhx.Icd9Type = pMHXMedsAllergySearchViewModel.IsVisibleTreeView ? "F" : "S";
                }
                else if (pMHXMedsAllergySearchViewModel.IsIcd10)
                {
                    customPmhx.Id = new decimal(-99);
                    customPmhx.PmhxId = -99;
                    customPmhx.Icd9Type = pMHXMedsAllergySearchViewModel.IsVisibleListView ? "T" : "S";
                }
                else
                {
                    // Entries that are neither ICD-9 nor ICD-10 get Id 0, like the other custom
                    // types.
                    customPmhx.Id = 0;//problem Id
                    customPmhx.PmhxId = 0;
                }
                
                // Unlike the allergy branch, names are not trimmed here, so "Asthma " and "asthma"
                // count as different.
                if (lookupToSave.Cast<BasePMHXMedsAllergy>().FirstOrDefault(r => r.Name.ToSafeString().ToLower().Equals(customPmhx.Name.ToLower())) == null)
                {
                    lookupToSave.Add(customPmhx);
                }
            }
            else if (model.DisplayTitle == "Medications - Add/Edit" || model.DisplayTitle == "Medication - Search")
            {
                Domain.Meds customMeds = new Meds();
                customMeds.Name = model.FilterLookupValue;
                customMeds.Id = 0;
                customMeds.MedsId = 0;
                if (lookupToSave.Cast<BasePMHXMedsAllergy>().FirstOrDefault(r => r.Name.ToSafeString().ToLower().Equals(customMeds.Name.ToLower())) == null)
                {
                    lookupToSave.Add(customMeds);
                }
            }
            else if (model.DisplayTitle == "MOLST - Search")
            {
                // Id and PmhxId are left at the values the PMHX constructor gives them.
                PMHX CustMOLST = new PMHX();
                CustMOLST.Name = model.FilterLookupValue;
                if (lookupToSave.Cast<BasePMHXMedsAllergy>().FirstOrDefault(r => r.Name.ToSafeString().ToLower().Equals(CustMOLST.Name.ToLower())) == null)
                {
                    lookupToSave.Add(CustMOLST);
                }
            }
            else if (model.DisplayTitle == "Other Ems - Search")
            {
                OtherEmsDetail customEms = new OtherEmsDetail();
                customEms.Name = model.FilterLookupValue;
                // Gives custom entries a fixed Scode, used by the filter when comparing by Scode.
                customEms.Scode = "s";
                // Casts to OtherEmsDetail, so every to-save item must be of that type for this
                // title.
                if (lookupToSave.Cast<OtherEmsDetail>().FirstOrDefault(r => r.Name.ToSafeString().ToLower().Equals(customEms.Name.ToLower())) == null)
                {
                    lookupToSave.Add(customEms);
                }
            }
        }
        /// <summary>
        /// Select Items Command, SelectCommand, getting selected item lists and move it to listview
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void SelectCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Marks the dialog modified in either layout, but only list layout moves items here.
            isRecordModified = true;
            if (pMHXMedsAllergySearchViewModel.IsVisibleListView)
            {
                // After the move, the selection is cleared and the view refreshed so the moved
                // items disappear from the search list.
                lookupToSave.AddRange(pMHXMedsAllergySearchViewModel.SelectedLookupItemsForSearch);
                pMHXMedsAllergySearchViewModel.SelectedLookupItemsForSearch = null;
                filterLookupValueForSearch.Refresh();
            }
        }
        /// <summary>
        /// Deselect Item Command, getting selected item and remove it from selected list view
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void DeselectCommand(PMHXMedsAllergySearchViewModel model)
        {
            isRecordModified = true;
            // Removes the selected items from last to first by index; ElementAt re-enumerates the
            // selection on every step.
            for (int i = pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.Count() - 1; i >= 0; i--)
            {
                pMHXMedsAllergySearchViewModel.LookupToSave.Remove(pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.ElementAt(i));
            }
            pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave = null;
            // The refresh lets removed items reappear in the search list if they match the current
            // text.
            filterLookupValueForSearch.Refresh();
        }
        /// <summary>
        /// Save Command, closes the dialog with a positive result
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void SaveCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Closes with true without any check; the chosen items are already in the to-save
            // list.
            pMHXMedsAllergySearchViewModel.SetDialogResult(true);
        }
        /// <summary>
        /// Cancel Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void CancelCommand(PMHXMedsAllergySearchViewModel model)
        {
            // Asks for confirmation only after Select or Deselect; answering No leaves the dialog
            // open.
            if (isRecordModified)
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    pMHXMedsAllergySearchViewModel.SetDialogResult(false);
                }
            }
            else
            {
                pMHXMedsAllergySearchViewModel.SetDialogResult(false);
            }
        }
        /// <summary>
        /// Can Select Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        /// <returns>return true or false</returns>
        private bool CanSelect(PMHXMedsAllergySearchViewModel model)
        {
            // Tree layout is always enabled. List layout needs a search selection, and with prior
            // medication also an empty to-save list.
            if (pMHXMedsAllergySearchViewModel.IsVisibleListView)
            {
                if (isOpenFromPriorMedication)
                {
                    if (pMHXMedsAllergySearchViewModel.SelectedLookupItemsForSearch != null && pMHXMedsAllergySearchViewModel.SelectedLookupItemsForSearch.Count() > 0)
                    {
                        return (pMHXMedsAllergySearchViewModel.LookupToSave != null && pMHXMedsAllergySearchViewModel.LookupToSave.Count < 1);
                    }
                    else
                        return false;
                }
                else
                    return (pMHXMedsAllergySearchViewModel.SelectedLookupItemsForSearch != null && pMHXMedsAllergySearchViewModel.SelectedLookupItemsForSearch.Count() > 0);
            }
            else
                return true;
        }
        /// <summary>
        /// Can Deselect Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        /// <returns>return true or false</returns>
        private bool CanDeselect(PMHXMedsAllergySearchViewModel model)
        {
            // Enabled only when at least one chosen item is selected.
            return (pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave != null && pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.Count() > 0);
        }
        /// <summary>
        /// Up Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void UpCommand(PMHXMedsAllergySearchViewModel model)
        {
            int index = -1;
            // Moves the first selected item up one place. CanUp guarantees exactly one selection
            // and an index above 0, so Move never receives -1. Example: index 2 moves to 1.
            index = this.pMHXMedsAllergySearchViewModel.LookupToSave.IndexOf(this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.FirstOrDefault());
            this.pMHXMedsAllergySearchViewModel.LookupToSave.Move(index, (index - 1));
        }
        /// <summary>
        /// Down Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        private void DownCommand(PMHXMedsAllergySearchViewModel model)
        {
            int index = -1;
            // Mirrors UpCommand; CanDown guarantees the index is below the last position, so index
            // + 1 stays in range.
            index = this.pMHXMedsAllergySearchViewModel.LookupToSave.IndexOf(this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.FirstOrDefault());
            this.pMHXMedsAllergySearchViewModel.LookupToSave.Move(index, (index + 1));
        }
        /// <summary>
        /// Can Up Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        /// <returns>return true or false</returns>
        private bool CanUp(PMHXMedsAllergySearchViewModel model)
        {
            // Requires exactly one selected item that is not already first in the to-save list.
            if (this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave != null && this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.Count() == 1)
            {
                if (this.pMHXMedsAllergySearchViewModel.LookupToSave.IndexOf(this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.FirstOrDefault()) > 0)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Can Down Command
        /// </summary>
        /// <param name="model">PMHXMedsAllergySearchViewModel</param>
        /// <returns>return true or false</returns>
        private bool CanDown(PMHXMedsAllergySearchViewModel model)
        {
            if (this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave != null && this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.Count() == 1)
            {
                // Requires the index to be below Count - 1. Example: with 3 items, only indexes 0
                // and 1 can move down.
                if (this.pMHXMedsAllergySearchViewModel.LookupToSave.IndexOf(this.pMHXMedsAllergySearchViewModel.SelectedLookupItemsToSave.FirstOrDefault()) < this.pMHXMedsAllergySearchViewModel.LookupToSave.Count() - 1)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }
}
