/*
 * Drives a pain quality dialog that edits one data row holding an onset value, an onset unit and
 * seven dropdowns, whose captions come from a second row of labels. The constructor receives both
 * rows as an array, and CreateTable files them under the two table keys that the other methods
 * read through Tables. Constant lookups fill seven dropdown lists from the vital service, and
 * PerformSpecificAction ties each list to its column in the data row. Label and visibility
 * properties read the label row each time the view evaluates them. Save writes a text summary into
 * AUTO_COMMENTS and accepts the row's changes, Cancel rejects them, and both close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using telviRo.Framework;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Controllers
{
    public class PainQualityController : BaseController<PainQualityViewModel, IPainQualityView>
    {
        private IVitalService vitalService;        
        /// <summary>
        /// Expected to hold at least two rows: index 0 is the editable pain quality row and index 1
        /// is the row of label captions. CreateTable reads both positions, so a shorter array
        /// throws there.
        /// </summary>
        private TableRow[] painQualityRow;
        public PainQualityController(PainQualityViewModel model, IVitalService vitalService, ILookupService lookupService, TableRow[] painQualityRow)
        {
            this.Model = model;            
            this.painQualityRow = painQualityRow;
            this.vitalService = vitalService;
            this.LookupService = lookupService;            
            model.DisplayTitle = "Pain Quality";           
        }

        /// <summary>        
        /// Shows the pain quality dialog, exposed to HomeController
        /// </summary>
        /// <returns>True or False based on Yes or No(Cancel)</returns>
        public bool? ShowDialog()
        {
            // A null model yields false, the same value a No or Cancel answer gives, so callers
            // cannot tell the two cases apart.
            if (Model != null)
            {
                return Model.ShowDialog();
            }

            return false;
        }

        /// <summary>
        /// Creates page specific commands
        /// </summary>
        protected override void CreateCommands()
        {
            // Both commands ignore their PainQualityViewModel parameter and act on the
            // controller's own Tables and Model.
            this.Commands = new Dictionary<string, ICommand>
            {
                { "SaveCommand", new RelayCommand<PainQualityViewModel>(o =>  SaveCommand()) },
                { "CancelCommand", new RelayCommand<PainQualityViewModel>(o =>  CancelCommand()) },
            };            
        }

        /// <summary>
        /// Wire up the appropriate telviRo system tables needed for the window
        /// </summary>
        protected override void CreateTable()
        {
            // The array order matters here. Swapping the rows would make the dropdowns edit the
            // label row and take their captions from the data row.
            Tables[TableStringDeclarations.PR_PAIN_QUALITY] = painQualityRow[0];
            Tables[TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS] = painQualityRow[1];            
        }

        /// <summary>
        /// Creates unique/special properties exclusively necessary for the unique view model
        /// </summary>
        protected override void CreateUniqueProperties()
        {
            CreatePainQualityProperties();
        }

        /// <summary>
        /// Creates all the necessary lookups for the window - System tables
        /// </summary>
        protected override void CreateLookups()
        {
            // Onset units is the only system lookup requested. Its key and name are the same
            // string, and that key is what PerformSpecificAction and GetDisplayValue use to find
            // the onset units list.
            this.LookupsRequired = new Dictionary<string, string>
            {
                { LookupStringDeclarations.ONSETUNITS, LookupStringDeclarations.ONSETUNITS }
            };
        }

        /// <summary>
        ///  Loads all the constant lookups
        /// </summary>
        protected override void CreateConstantLookups()
        {
            // Each dropdown gets its own list, fetched from the vital service with its dropdown
            // number (1 to 7) as a decimal argument. The keys PAINQUALDROPDOWN1 to
            // PAINQUALDROPDOWN7 must stay identical to those used in PerformSpecificAction and
            // GetPainQualityComment, or the combo boxes and the summary lose their display text.
            this.Lookups.Add("PAINQUALDROPDOWN1", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(1M)));
            this.Lookups.Add("PAINQUALDROPDOWN2", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(2M)));
            this.Lookups.Add("PAINQUALDROPDOWN3", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(3M)));
            this.Lookups.Add("PAINQUALDROPDOWN4", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(4M)));
            this.Lookups.Add("PAINQUALDROPDOWN5", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(5M)));
            this.Lookups.Add("PAINQUALDROPDOWN6", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(6M)));
            this.Lookups.Add("PAINQUALDROPDOWN7", new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetPainQualityLookup(7M)));
        }

        /// <summary>
        /// Loads all the child View Models available so the parent can access the children.
        /// E.g: PatientComputerController can access PatientComputer child by calling
        /// ViewModelName["PatientComputerViewModel"]
        /// </summary>
        protected override void CreateViewModels()
        {
            this.ViewModels = new Dictionary<string, BaseViewModel>
            {
                { "PainQualityViewModel", new BasicVitalsViewModel() }
            };
        }

        /// <summary>
        /// Performs the action specific to the view model
        /// </summary>
        protected override void PerformSpecificAction()
        {
            // Each call links a view property, a lookup key and a column of the pain quality row.
            // The column names here (ONSET_UNITS and DROPDOWN1 to DROPDOWN7) are the same ones
            // read back when the summary comment is built on save.
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "ONSETUNITSVALUE", LookupStringDeclarations.ONSETUNITS, "ONSET_UNITS");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN1VALUE", "PAINQUALDROPDOWN1", "DROPDOWN1");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN2VALUE", "PAINQUALDROPDOWN2", "DROPDOWN2");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN3VALUE", "PAINQUALDROPDOWN3", "DROPDOWN3");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN4VALUE", "PAINQUALDROPDOWN4", "DROPDOWN4");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN5VALUE", "PAINQUALDROPDOWN5", "DROPDOWN5");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN6VALUE", "PAINQUALDROPDOWN6", "DROPDOWN6");
            this.AddPropertyForComboBox(Model.Tables, TableStringDeclarations.PR_PAIN_QUALITY, "PAINQUALDROPDOWN7VALUE", "PAINQUALDROPDOWN7", "DROPDOWN7");
        }

        /// <summary>
        /// Gets Procedure Specific Data - Data is UNDER ChiefComplaints
        /// </summary>
        protected override void GetSelectedProcedureData()
        {            
        }

        /// <summary>
        /// Creates filter-based lookups.
        /// </summary>
        protected override void CreateFilterLookups()
        {
        }

        /// <summary>
        /// Creates properties needed for the binding - custom
        /// </summary>
        protected override void CreateProperties()
        {
        }

        /// <summary>
        /// Creates the necessary properties for the pain quality window
        /// </summary>
        private void CreatePainQualityProperties()
        {
            using (new Tracer("PainQualityController-CreatePainQualityProperties"))
            {
                // Both helpers are lambdas, so the label row is looked up each time a property is
                // evaluated, not once here. Tables must already contain the label row by then. A
                // missing or empty caption gives an empty string.
                var getLabelText = new Func<string, string>((t) => Tables[TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS][t].ToSafeString());
                // A label counts as visible only when its caption text is non-empty, so a blank
                // caption in the label row makes the matching IsLable property report false.
                var isLabelVisible = new Func<string, bool>(t => string.IsNullOrEmpty(getLabelText(t)) ? false : true);

                // Without a model, no label or visibility properties are registered.
                if (Model != null)
                {
                    Model.Properties.Property<string>("LABEL1", () => getLabelText("LABEL1"));
                    Model.Properties.Property<string>("LABEL2", () => getLabelText("LABEL2"));
                    Model.Properties.Property<string>("LABEL3", () => getLabelText("LABEL3"));
                    Model.Properties.Property<string>("LABEL4", () => getLabelText("LABEL4"));
                    Model.Properties.Property<string>("LABEL5", () => getLabelText("LABEL5"));
                    Model.Properties.Property<string>("LABEL6", () => getLabelText("LABEL6"));
                    Model.Properties.Property<string>("LABEL7", () => getLabelText("LABEL7"));

                    // The property names keep the IsLable spelling as registered strings, so
                    // anything that looks them up by name depends on that exact text.
                    Model.Properties.Property<bool>("IsLable1Visible", () => isLabelVisible("LABEL1"));
                    Model.Properties.Property<bool>("IsLable2Visible", () => isLabelVisible("LABEL2"));
                    Model.Properties.Property<bool>("IsLable3Visible", () => isLabelVisible("LABEL3"));
                    Model.Properties.Property<bool>("IsLable4Visible", () => isLabelVisible("LABEL4"));
                    Model.Properties.Property<bool>("IsLable5Visible", () => isLabelVisible("LABEL5"));
                    Model.Properties.Property<bool>("IsLable6Visible", () => isLabelVisible("LABEL6"));
                    Model.Properties.Property<bool>("IsLable7Visible", () => isLabelVisible("LABEL7"));
                }
            }         
        }

        /// <summary>
        /// Saves the auxiliary table row data on top of the parent table row when the controller is in Add Mode
        /// </summary>
        private void SaveCommand()
        {
            using (new Tracer("PainQualityController-SaveCommand"))
            {
                //preparing the comments
                if (Tables[TableStringDeclarations.PR_PAIN_QUALITY].RowState == TableRowState.Updated)
                {
                    // Only a row already marked Updated gets a summary; an untouched row closes
                    // without AUTO_COMMENTS being written. The summary is written before
                    // AcceptChanges so that the accepted state includes it.
                    Tables[TableStringDeclarations.PR_PAIN_QUALITY]["AUTO_COMMENTS"] = GetPainQualityComment();
                    Tables[TableStringDeclarations.PR_PAIN_QUALITY].AcceptChanges(); 
                }                
                // The dialog closes whether or not anything was written.
                Model.Close();
            }
        }

        /// <summary>
        /// Gets the auto-filled comment for Pain Quality Window
        /// </summary>
        private string GetPainQualityComment()
        {
            var getLabelText = new Func<string, string>((t) => Tables[TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS][t].ToSafeString());

            StringBuilder comment = new StringBuilder();
            // Segments are appended in a fixed order: onset, dropdowns 1 to 7, then free comments.
            // Each segment is dropped entirely when its value is empty. For example, ONSET 3 with
            // a unit whose display is Days, a LABEL1 caption of Location with a dropdown display
            // of Back, and nothing else gives "Pain Quality: Onset - 3 Days; Location - Back; ".
            // Onset uses the raw column value while the dropdowns use display text. An onset with
            // an empty unit still leaves "Onset - 3 ; ".
            comment.Append(
                "Pain Quality: " +
                GetComment(Tables[TableStringDeclarations.PR_PAIN_QUALITY]["ONSET"], "Onset" + " - ", " " + GetDisplayValue(LookupStringDeclarations.ONSETUNITS, Tables[TableStringDeclarations.PR_PAIN_QUALITY]["ONSET_UNITS"].ToSafeString()) + "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN1", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN1"].ToSafeString()), getLabelText("LABEL1") + " - ", "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN2", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN2"].ToSafeString()), getLabelText("LABEL2") + " - ", "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN3", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN3"].ToSafeString()), getLabelText("LABEL3") + " - ", "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN4", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN4"].ToSafeString()), getLabelText("LABEL4") + " - ", "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN5", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN5"].ToSafeString()), getLabelText("LABEL5") + " - ", "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN6", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN6"].ToSafeString()), getLabelText("LABEL6") + " - ", "; ") +
                GetComment(GetDisplayValue("PAINQUALDROPDOWN7", Tables[TableStringDeclarations.PR_PAIN_QUALITY]["DROPDOWN7"].ToSafeString()), getLabelText("LABEL7") + " - ", "; ") +                 
                GetComment(Tables[TableStringDeclarations.PR_PAIN_QUALITY][ColumnStringDeclarations.COMMENTS].ToSafeString(), "Comments - ", "; ")
                );
            // When no values are filled, the result is just the "Pain Quality: " prefix and is
            // never empty.
            return comment.ToSafeString();
        }

        /// <summary>
        /// Gets the display value for an exclusive data (e.g: dropdown bound to database) in the LookUp value
        /// </summary>
        /// <param name="lookUpTableName">Name of the LookUp Table</param>
        /// <param name="value">Value to find the display of</param>
        /// <returns>Display Value</returns>
        private string GetDisplayValue(string lookUpTableName, string value)
        {
            // An empty input value and an unknown lookup key both return an empty string, which
            // GetComment then treats as nothing to show.
            if (!string.IsNullOrEmpty(value) && Lookups.ContainsKey(lookUpTableName))
            {
                // Matching compares the string form of each entry's Value with the stored column
                // text, so a stored value must print exactly as the lookup value does. The first
                // match wins when there are duplicates, and no match gives an empty string.
                var result = Lookups[lookUpTableName].FirstOrDefault(l => (l as LookupValue).Value.ToSafeString() == value) as LookupValue;
                return result == null ? string.Empty : result.Display;                
            }

            return string.Empty;
        }

        /// <param name="tableColumn">Database Column Name</param>
        /// <param name="preString">String to be prefixed</param>
        /// <param name="postString">String to be postfixed</param>
        /// <returns>Returns an appended string</returns>
        private string GetComment(object tableColumn, string preString, string postString)
        {
            // A null or empty column returns an empty string, so the caller's prefix and separator
            // vanish along with the value. Otherwise the value is wrapped: for example, "Back"
            // with "Location - " and "; " becomes "Location - Back; ".
            string temp = tableColumn.ToSafeString();

            if (!string.IsNullOrEmpty(temp))
            {
                return preString + temp + postString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Cancel/No Button
        /// </summary>
        private void CancelCommand()
        {
            using (new Tracer("PainQualityController-CancelCommand"))
            {
                // Only an Updated row is rolled back, undoing the edits made in the dialog. A row
                // in any other state is left as it is before the dialog closes.
                if (Tables[TableStringDeclarations.PR_PAIN_QUALITY].RowState == TableRowState.Updated)
                {
                    Tables[TableStringDeclarations.PR_PAIN_QUALITY].RejectChanges();
                }
                Model.Close();
            }
        }        
    }
}
