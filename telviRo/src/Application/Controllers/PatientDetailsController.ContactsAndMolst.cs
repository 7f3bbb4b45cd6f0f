/*
 * Handles the contact, MOLST, census-tract, relative and lookup parts of the patient details
 * screen. Email and phone entries are edited in a shared blank row that a pop-up dialog fills;
 * after the dialog closes, the row's IsSaved column and RowState decide whether the in-memory
 * collection changes. MOLST picks are loaded by GetMOLSTDetails, changed in a search dialog by
 * SearchMOLSTField, and written by SaveMOLSTDetails, which deletes the old set and inserts the new
 * one. The PR_PT_MOLST row's Updated state marks that the picks were changed, and the lookup lists
 * and snapshot are kept in fields between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;

using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.Controllers;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// class to interact between the PatientDetailsView and PatientDetailsViewModel, responsible for generating/obtaining data from both ends
    /// </summary>
    public partial class PatientDetailsController : Controller
    {
        #region Private Method

        /// <summary>
        /// clears all the columns to default values for provided tableRow
        /// </summary>
        /// <param name="tableRow"></param>
        private void ClearRow(TableRow tableRow)
        {
            // Every name in PropertyNames is overwritten with an empty string, not null, so a
            // later ToSafeString() check on any column sees "" until the dialog writes a value.
            for (int i = 0; i < tableRow.PropertyNames.Count(); i++)
            {
                tableRow[tableRow.PropertyNames[i]] = string.Empty;
            }
            // The row is marked New and changes are then accepted, giving the baseline state that
            // callers check after the dialog to tell whether the user changed anything.
            tableRow.RowState = TableRowState.New;
            tableRow.AcceptChanges();
        }

        /// <summary>
        /// to create a new row in PR_PT_EMAIL table
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void NewEmailDetailsCommand(object model)
        {
            // One blank row is reused for every new email, so it is cleared first; otherwise
            // values from the last edit or add would show up in the new dialog.
            ClearRow(this.blankRowPrPTEMAIL);
            // The keys are set after clearing and accepted again, so filling them in does not
            // count as a user edit in the RowState check that follows the dialog.
            this.blankRowPrPTEMAIL[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            this.blankRowPrPTEMAIL[ColumnStringDeclarations.PTID] = this.patientsDetails.PTID;
            this.blankRowPrPTEMAIL.AcceptChanges();
            // A fresh controller is built from the factory on each call, and it is bound to the
            // shared row that the dialog fills.
            this.emailInformationController = lazyEmailInformationController(blankRowPrPTEMAIL);
            this.emailInformationController.ShowNewWindow(this.parentWindow, "Email Information - New");
            // The row is read right after ShowNewWindow returns, so this relies on the dialog
            // having written IsSaved and its values into the row by then. Both conditions must
            // hold: IsSaved must equal the string "True", and the row must not be Unchanged.
            // Closing without saving or saving with no edits adds nothing.
            if (blankRowPrPTEMAIL["IsSaved"].ToSafeString() == "True" && this.blankRowPrPTEMAIL.RowState != TableRowState.Unchanged)
            {
                // EmailTypeValue becomes null when the type column is empty, otherwise a decimal.
                // The display text comes from the first EMAILTYPE lookup entry whose Value, as a
                // string, equals the column's string. For example, a Value of 2 matches "2" but
                // not "2.0".
                EmailDetail email = new EmailDetail()
                {
                    Prid = this.chartDetails.PRID,
                    Ptid = this.patientsDetails.PTID,
                    EmailAddress = blankRowPrPTEMAIL["EMAIL"].ToSafeString(),
                    EmailTypeValue = string.IsNullOrEmpty(blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE].ToSafeString()) ? null : (System.Nullable<decimal>)blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE].SafeConvert<decimal>(),
                    EmailType = ObjectExtensions.SafeConvert<LookupValue>(this.model.Lookups[LookupStringDeclarations.EMAILTYPE].Where(o => (o as LookupValue).Value.ToSafeString() == blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE].ToSafeString()).FirstOrDefault()).Display
                };
                // Only the in-memory collection changes here; nothing is written through a service
                // in this method.
                this.model.CollectionEmail.Add(email);
            }
        }

        /// <summary>
        /// verifies if corresponding command can be opened or not
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        /// <returns>true if corresponding command can be opened or else false</returns>
        private bool CanOpenEmailDetailsCommand(object model)
        {
            // Open is allowed only for exactly one selected row. The same test is used for delete,
            // so a multi-selection disables both.
            return this.model.SelectedEmailDetail != null && this.model.SelectedEmailEnumerable.Count() == 1;
        }

        /// <summary>
        /// to search records of MOLST data being displayed when adding a new record or editing an existing record
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void SearchMOLSTField(PatientDetailsViewModel model)
        {
            // The lists are rebuilt from the model only while the MOLST row is not Updated. After
            // a search has already changed the picks, a second search reuses the earlier lists, so
            // the dialog reopens with those picks and the snapshot still holds the set loaded from
            // the database.
            if (this.Tables[TableStringDeclarations.PR_PT_MOLST].RowState != TableRowState.Updated)
            {
                this.lookupForSearch = new ObservableCollection<dynamic>(this.model.SearchMOLSTDetails);
                this.lookupToSave = new ObservableCollection<dynamic>(this.model.MOLSTDetails);

                // A copy of the stored picks is taken before the dialog can change lookupToSave.
                // That copy is taken only when the lists are rebuilt from the model.
                this.originalLookupToSave = new object[this.lookupToSave.Count];
                this.lookupToSave.CopyTo(this.originalLookupToSave, 0);
            }

            // The search controller gets both lists: lookupForSearch supplies what can be chosen,
            // and lookupToSave holds the current picks, which the dialog may change in place.
            bool? result = this.lazySearchController(this.lookupForSearch, this.lookupToSave).ShowWindow(this.parentWindow, "MOLST - Search");

            // Nothing changes unless the dialog returns true; a null or false result leaves
            // MOLSTText and the row state as they were.
            if (result.HasValue && (bool)result && this.lookupToSave != null)
            {
                // The text is cleared first. If the dialog returns an empty pick list, the loop
                // does not run, so MOLSTText stays null and the row is not marked Updated.
                this.model.MOLSTText = null;
                string mdittext = string.Empty;
                // The foreach casts each dynamic element to PMHX, so an element of any other type
                // throws InvalidCastException.
                foreach (PMHX dpm in this.lookupToSave)
                {
                    if (string.IsNullOrEmpty(mdittext))
                    {
                        mdittext = dpm.Name.ToSafeString();
                    }
                    else
                    {
                        // Names are joined with "; " and no Scode. For example, picks named "A"
                        // and "B" give "A; B", while SetMOLSTText shows the code and name of each
                        // pick.
                        mdittext = mdittext + "; " + dpm.Name.ToSafeString();
                    };

                    this.model.MOLSTText = mdittext.ToSafeString();
                    // Marking the row Updated is the flag that later makes SearchMOLSTField keep
                    // its current lists and snapshot instead of reloading from the model.
                    this.Tables[TableStringDeclarations.PR_PT_MOLST].RowState = TableRowState.Updated;
                };
            }
        }

        //to save modified MOLST details by calling data patientInformationService's object method
        private void SaveMOLSTDetails(object[] originalRecord, ObservableCollection<dynamic> modifiedRecord)
        {
            // The MOLST row takes its PTID from PT_MAIN, and chartDetails.PTID is refreshed from
            // it, so the inserts below use the patient's current id.
            this.Tables[TableStringDeclarations.PR_PT_MOLST][ColumnStringDeclarations.PTID] = this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
            // GetDecimal converts the column value so that it can be stored in chartDetails.PTID,
            // which the inserts below read.
            this.chartDetails.PTID = this.Tables[TableStringDeclarations.PR_PT_MOLST][ColumnStringDeclarations.PTID].GetDecimal();
            this.Tables[TableStringDeclarations.PR_PT_MOLST].RowState = TableRowState.Updated;
            using (new Tracer("PatientDetailsController-SaveMOLSTDetails"))
            {
                //Saving MOLST details
                if (originalRecord != null && modifiedRecord != null)
                {
                    // Every original pick is deleted by Icd9Id and every current pick is inserted
                    // by name. A pick found in both sets is deleted and inserted again, and it
                    // ends up present because deletes run first. The argument types match
                    // originalLookupToSave and lookupToSave.
                    foreach (PMHX om in originalRecord)
                    {
                        this.patientInformationService.DeleteMOLST(om.Icd9Id);
                    }

                    foreach (PMHX nm in modifiedRecord)
                    {
                        this.patientInformationService.InsertMOLST(this.chartDetails.PRID, this.chartDetails.PTID, nm.Name);
                    }
                }
                else
                {
                    // When either argument is null, an empty collection stands in for it. A null
                    // original set therefore only inserts, and a null modified set only deletes.
                    foreach (PMHX om in originalRecord ?? new object[0])
                    {
                        this.patientInformationService.DeleteMOLST(om.Icd9Id);
                    }

                    foreach (PMHX nm in modifiedRecord ?? new ObservableCollection<dynamic>())
                    {
                        this.patientInformationService.InsertMOLST(this.chartDetails.PRID, this.chartDetails.PTID, nm.Name);
                    }
                }
            }
        }

        /// <summary>
        /// To get MOLST record details
        /// </summary>
        private void GetMOLSTDetails()
        {
            // The MOLST picks are read for the chart's PRID and the PTID in PT_MAIN.
            // SearchMOLSTField later copies MOLSTDetails and SearchMOLSTDetails, so both must be
            // filled before a search; a null list would make that copy throw.
            this.model.MOLSTDetails = this.patientInformationService.GetMOLSTDetails(this.chartDetails.PRID, this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal());
            // The display text is built from the freshly loaded picks, in the format with code and
            // name.
            this.model.MOLSTText = this.SetMOLSTText(model.MOLSTDetails);
            // The searchable MOLST list comes from a service property, not a query, and replaces
            // whatever the model held before.
            this.model.SearchMOLSTDetails = this.patientInformationService.MOLSTSearchDetails;
        }

        //to set MOLST details
        /// <summary>
        /// SetMOLSTText method is to return list of MOLST details in string
        /// </summary>
        private string SetMOLSTText(ObservableCollection<PMHX> modifiedRecord)
        {
            using (new Tracer("FollowupController-SetDignosisText"))
            {
                string mdittext = string.Empty;
                // A null collection throws on foreach; an empty one returns an empty string.
                foreach (PMHX dpm in modifiedRecord)
                {
                    // Each entry is shown as Scode, a space, then Name. For example, entries (S1,
                    // N1) and (S2, N2) give "S1 N1;S2 N2", joined with ";" and no space.
                    string text = dpm.Scode + " " + dpm.Name;
                    if (string.IsNullOrEmpty(mdittext))
                    {
                        mdittext = text;
                    }
                    else
                    {
                        mdittext = mdittext + ";" + text;
                    }
                };

                return mdittext;
            }
        }

        /// <summary>
        /// to obtain the census tract for the patient's address
        /// </summary>
        private void GetCensusTract(PatientDetailsViewModel model)
        {
            // The value stays null unless the lookup call returns.
            string censusTractIDValue = null;
            try
            {
                //get address
                string address1 = this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR1].ToSafeString();
                string address2 = this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR2].ToSafeString();
                string city = this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString();
                string state = this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE].ToSafeString();
                string zip = this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].ToSafeString();

                // All five address parts go to the lookup as strings; ToSafeString keeps a missing
                // column value from passing as null.
                censusTractIDValue = meldaRel.Communications.GetCensusTract(address1, address2, city, state, zip);
                this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.CENSUS_TRACT, censusTractIDValue);
            }
            catch (Exception exception)
            {
                // Any failure restores the default cursor, clears the census tract to null and
                // shows the exception message. The exception is not rethrown, so callers carry on.
                Cursor.Current = Cursors.Default;
                // The tract is cleared so that a value from an earlier address does not stay on
                // the record after a failed lookup.
                this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CENSUS_TRACT] = null;
                this.messageBoxService.ShowOk(StringDeclarations.Information, exception.Message, CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// to update details in PR_PT_EMAIL table if any changes is to be made
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void OpenEmailDetailsCommand(object model)
        {
            // Without a selection the method does nothing, even if the command runs.
            if (this.model.SelectedEmailDetail != null)
            {
                ClearRow(this.blankRowPrPTEMAIL);
                // Only the type and address are copied into the cleared row. Unlike the new-email
                // path, PRID and PTID are not set here, because the edit goes back into the
                // selected object and not into a new one.
                this.blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE] = this.model.SelectedEmailDetail.EmailTypeValue;
                this.blankRowPrPTEMAIL["EMAIL"] = this.model.SelectedEmailDetail.EmailAddress;
                this.blankRowPrPTEMAIL.AcceptChanges();
                this.emailInformationController = lazyEmailInformationController(blankRowPrPTEMAIL);
                this.emailInformationController.ShowNewWindow(this.parentWindow, "Email Information - Open/Edit");
                // Edits count only when the row is exactly Updated. The new-email path accepts any
                // state other than Unchanged.
                if (blankRowPrPTEMAIL["IsSaved"].ToSafeString() == "True" && this.blankRowPrPTEMAIL.RowState == TableRowState.Updated)
                {
                    // The selected EmailDetail is changed in place, so the collection entry itself
                    // is updated and no item is added or removed.
                    this.model.SelectedEmailDetail.EmailAddress = this.blankRowPrPTEMAIL["EMAIL"].ToSafeString();
                    this.model.SelectedEmailDetail.EmailTypeValue = string.IsNullOrEmpty(blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE].ToSafeString()) ? null : (System.Nullable<decimal>)blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE].SafeConvert<decimal>();
                    this.model.SelectedEmailDetail.EmailType = ObjectExtensions.SafeConvert<LookupValue>(this.model.Lookups[LookupStringDeclarations.EMAILTYPE].Where(o => (o as LookupValue).Value.ToSafeString() == blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE].ToSafeString()).FirstOrDefault()).Display;
                }
            }
        }

        /// <summary>
        /// to delete Email details from PR_PT_EMAIL table
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void DeleteEmailDetailsCommand(object model)
        {
            if (this.model.SelectedEmailDetail != null)
            {
                // The email is removed only after the user picks Yes; any other answer leaves the
                // collection as it is.
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    // The email is removed from the in-memory collection only; no service call is
                    // made here.
                    this.model.CollectionEmail.Remove(this.model.SelectedEmailDetail);
                }
            }
        }

        /// <summary>
        /// verifies if corresponding command can be opened or not
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        /// <returns>true if corresponding command can be opened or else false</returns>
        private bool CanDeleteEmailDetailsCommand(object model)
        {
            // Delete is enabled under the same single-selection rule as open.
            return this.model.SelectedEmailDetail != null && this.model.SelectedEmailEnumerable.Count() == 1;
        }

        /// <summary>
        /// to create a new row in PR_PT_PHONE table
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void NewPhoneDetailsCommand(object model)
        {
            // The phone flow mirrors the email flow with its own shared blank row. The phone type
            // value is kept in the NEMSIS3 column.
            ClearRow(this.blankRowPrPTPHONE);
            this.blankRowPrPTPHONE[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            this.blankRowPrPTPHONE[ColumnStringDeclarations.PTID] = this.patientsDetails.PTID;
            this.blankRowPrPTPHONE.AcceptChanges();
            this.phoneInformationController = lazyPhoneInformationController(blankRowPrPTPHONE);
            this.phoneInformationController.ShowNewWindow(this.parentWindow, "Phone Information - New");
            // A phone is added only if the dialog saved it and the row changed from the accepted
            // baseline.
            if (blankRowPrPTPHONE["IsSaved"].ToSafeString() == "True" && this.blankRowPrPTPHONE.RowState != TableRowState.Unchanged)
            {
                PhoneDetails phone = new PhoneDetails()
                {
                    Prid = this.chartDetails.PRID,
                    Ptid = this.patientsDetails.PTID,
                    PhoneNumber = blankRowPrPTPHONE["PHONE_NUMBER"].ToSafeString(),
                    PhoneTypeValue = string.IsNullOrEmpty(blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3].ToSafeString()) ? null : (System.Nullable<decimal>)blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3].SafeConvert<decimal>(),
                    PhoneNumberType = ObjectExtensions.SafeConvert<LookupValue>(this.model.Lookups[LookupStringDeclarations.PHONENUMBERTYPE].Where(o => (o as LookupValue).Value.ToSafeString() == blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3].ToSafeString()).FirstOrDefault()).Display
                };
                this.model.CollectionPhone.Add(phone);
                // IsSaved is reset to false after adding, so the flag from this save is not read
                // again on the row's next use.
                this.blankRowPrPTPHONE["IsSaved"] = false;
            }
        }

        /// <summary>
        /// verifies if corresponding command can be opened or not
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        /// <returns>true if corresponding command can be opened or else false</returns>
        private bool CanOpenPhoneDetailsCommand(object model)
        {
            // Open is allowed only when exactly one phone row is selected.
            return this.model.SelectedPhoneDetail != null && this.model.SelectedPhoneEnumerable.Count() == 1;
        }

        /// <summary>
        /// to update details in PR_PT_PHONE table if any changes is to be made
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void OpenPhoneDetailsCommand(object model)
        {
            if (this.model.SelectedPhoneDetail != null)
            {
                ClearRow(this.blankRowPrPTPHONE);
                // The type value of the selected phone goes into NEMSIS3, the column the dialog
                // edits and this controller reads back.
                this.blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3] = this.model.SelectedPhoneDetail.PhoneTypeValue;
                this.blankRowPrPTPHONE["PHONE_NUMBER"] = this.model.SelectedPhoneDetail.PhoneNumber;
                this.blankRowPrPTPHONE.AcceptChanges();
                this.phoneInformationController = lazyPhoneInformationController(blankRowPrPTPHONE);
                this.phoneInformationController.ShowNewWindow(this.parentWindow, "Phone Information - Open/Edit");
                // As with email, the selected phone is changed in place only when the row ends up
                // exactly Updated.
                if (blankRowPrPTPHONE["IsSaved"].ToSafeString() == "True" && this.blankRowPrPTPHONE.RowState == TableRowState.Updated)
                {
                    this.model.SelectedPhoneDetail.PhoneNumber = this.blankRowPrPTPHONE["PHONE_NUMBER"].ToSafeString();
                    this.model.SelectedPhoneDetail.PhoneTypeValue = string.IsNullOrEmpty(blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3].ToSafeString()) ? null : (System.Nullable<decimal>)blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3].SafeConvert<decimal>();
                    this.model.SelectedPhoneDetail.PhoneNumberType = ObjectExtensions.SafeConvert<LookupValue>(this.model.Lookups[LookupStringDeclarations.PHONENUMBERTYPE].Where(o => (o as LookupValue).Value.ToSafeString() == blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3].ToSafeString()).FirstOrDefault()).Display;
                }
            }
        }

        /// <summary>
        /// to delete phone details from PR_PT_PHONE table
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void DeletePhoneDetailsCommand(object model)
        {
            if (this.model.SelectedPhoneDetail != null)
            {
                // The phone is removed only after the user answers Yes to the confirmation.
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    // Removal affects only the in-memory phone collection.
                    this.model.CollectionPhone.Remove(this.model.SelectedPhoneDetail);
                }
            }
        }

        /// <summary>
        /// verifies if corresponding command can be opened or not
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        /// <returns>true if corresponding command can be opened or else false</returns>
        private bool CanDeletePhoneDetailsCommand(object model)
        {
            // Delete for phones uses the same single-selection rule as open.
            return this.model.SelectedPhoneDetail != null && this.model.SelectedPhoneEnumerable.Count() == 1;
        }

        /// <summary>
        /// retrive MOLST field CHECK if that is in the region 73
        /// </summary>
        private void SetMOLSTFieldVisibility()
        {
            // The REGION data table is requested with an empty parameter dictionary.
            DataTable requiredRegionTable = this.patientInformationService.GetDataTable("REGION", new Dictionary<string, object>());
            // The flag starts false, so MOLST stays hidden unless a matching row is found.
            this.model.IsMOLSTVisible = false;
            foreach (DataRow db in requiredRegionTable.Rows)
            {
                // REGION_ID is compared as a string with the literal "73". Any matching row turns
                // the flag on, and later rows cannot turn it off.
                if (db["REGION_ID"].ToSafeString() == "73")
                {
                    this.model.IsMOLSTVisible = true;
                }
            }
        }

        /// <summary>
        /// to check if relatives row contains any some or null value to set Checkbox values
        /// </summary>
        private void SetRelativeValues()
        {
            // A patient with no PTID gets both checkboxes unchecked and no relationship lookup.
            if (this.patientsDetails.PTID != null)
            {
                // Any nonzero value checks the box; only 0 leaves it unchecked. For example, a
                // stored 1 gives true.
                this.model.IsSameResidenceChecked = Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.SAME_RESIDENCE].GetDecimal() == 0 ? false : true;
                this.model.IsNextInKinChecked = Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.NOK].GetDecimal() == 0 ? false : true;

                // The relationship is looked up only for a positive ReversedRelationship.
                if (this.patientsDetails.ReversedRelationship > 0)
                {
                    // The first RELATIONSHIP lookup entry whose Value equals ReversedRelationship
                    // as a decimal is chosen. If none matches, FirstOrDefault gives null and null
                    // is stored in RELATIONSHIPVALUE, the property that AddComboBoxProperty binds
                    // to RELATED_TYPE.
                    var value = model.Lookups[LookupStringDeclarations.RELATIONSHIP].Cast<LookupValue>().FirstOrDefault(l => l.Value.GetDecimal() == patientsDetails.ReversedRelationship);
                    model.Tables[TableStringDeclarations.PT_RELATIVES].SetValue<LookupValue>("RELATIONSHIPVALUE", value);
                }
            }
            else
            {
                this.model.IsSameResidenceChecked = false;
                this.model.IsNextInKinChecked = false;
            }
        }

        /// <summary>
        /// to fill Lookup values to be displayed in comboboxes
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void FillLookUps(PatientDetailsViewModel model)
        {
            // The height-unit list has two fixed entries, "in" and "cm", and is written to the
            // controller's model field. The LookupsRequired entries are then written to the model
            // passed in, with keys and lookup names in upper case. Because they run later, they
            // replace any entry with the same key.
            using (new Tracer("PatientDetailsController-FillLookUps"))
            {
                // filling Height unit combobox as required
                this.model.Lookups[LookupStringDeclarations.HEIGHTUNIT] = new ObservableCollection<dynamic>() { new LookupValue { Display = "in", Value = "in" }, new LookupValue { Display = "cm", Value = "cm" } };

                // Filling the lookups as determined by LookupsRequired variable of the class
                LookupsRequired.ForEach(l => model.Lookups[l.Key.ToUpper()] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(l.Value.ToUpper())));

                // The FIPS city lookup is set to an empty collection last, so it starts empty even
                // if LookupsRequired loaded that key.
                model.Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS] = new ObservableCollection<dynamic>();
            }
        }

        /// <summary>
        /// to fill values in PT_RELATIVES Ptid, Related_Ptid, Same_Residence, Nok and Web from
        /// </summary>
        private void FillRelativeInformation()
        {
            using (new Tracer("PatientDetailsController-FillRelativeInformation"))
            {
                // The checkbox states are stored as 1 or 0, the reverse of the nonzero test in
                // SetRelativeValues.
                Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.NOK] = this.model.IsNextInKinChecked ? 1 : 0;
                // The relation is stored from the parent patient, in PTID, to the current patient,
                // in RELATED_PTID.
                Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.PTID] = this.patientsDetails.ParentPtid;
                Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.RELATED_PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
                // A non-empty RELATED_TYPE is stored again in its string form. An empty one is
                // stored as null, not as an empty string.
                if (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.RELATED_TYPE].ToSafeString()))
                {
                    Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.RELATED_TYPE] = Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.RELATED_TYPE].ToString();
                }
                else
                {
                    this.Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.RELATED_TYPE] = null;
                }
                this.Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.SAME_RESIDENCE] = this.model.IsSameResidenceChecked ? 1 : 0;
                // PT_FROM_WEB is always set to 0 here.
                Tables[TableStringDeclarations.PT_RELATIVES][ColumnStringDeclarations.PT_FROM_WEB] = 0;
            }
        }

        /// <summary>
        /// to add properties in the Data table 
        /// </summary>
        /// <param name="model">current model of PatientDetailsViewModel</param>
        private void AddComboBoxProperty(PatientDetailsViewModel model)
        {
            // Each call passes a table key, the property name to add, a lookup key and the column
            // for that property. Apart from HEIGHTUNIT, the lookup keys are literals or declared
            // constants, matched against the keys FillLookUps fills.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "CITIZENSHIPVALUE", ColumnStringDeclarations.COUNTRY, ColumnStringDeclarations.CITIZENSHIP);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "RACEVALUE", "RACE", ColumnStringDeclarations.RACE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "DL_STATEVALUE", "DLSTATE", ColumnStringDeclarations.DL_STATE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "BLOOD_TYPEVALUE", "BLOODTYPE", ColumnStringDeclarations.BLOOD_TYPE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "SEXVALUE", "GENDER", ColumnStringDeclarations.SEX);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "COUNTYVALUE", "COUNTY", ColumnStringDeclarations.COUNTY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "STATEVALUE", "STATE", ColumnStringDeclarations.STATE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "SUFFIXVALUE", "SUFFIX", ColumnStringDeclarations.SUFFIX);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "AGETYPEVALUE", "AGETYPE", ColumnStringDeclarations.AGE_TYPE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "WEIGHT_TYPEVALUE", "WEIGHTTYPE", ColumnStringDeclarations.WEIGHT_TYPE);

            // RELATIONSHIPVALUE on PT_RELATIVES is the property that SetRelativeValues assigns
            // directly from the RELATIONSHIP lookup.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_RELATIVES, "RELATIONSHIPVALUE", LookupStringDeclarations.RELATIONSHIP, ColumnStringDeclarations.RELATED_TYPE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "CITYVALUE", LookupStringDeclarations.ALLCITYFROMTB_PRCITY, ColumnStringDeclarations.CITY);

            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, "TRIAGE_COLORVALUE", LookupStringDeclarations.TRIAGECOLOR, ColumnStringDeclarations.TRIAGE_COLOR);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "RESIDENTVALUE", LookupStringDeclarations.RESIDENT, ColumnStringDeclarations.RESIDENT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, "COUNTRYVALUE", ColumnStringDeclarations.COUNTRY, ColumnStringDeclarations.COUNTRY);
            // The height-unit property uses the two-entry list that FillLookUps builds in code,
            // not one from the lookup service.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, PropertyStringDeclarations.HEIGHTUNITVALUE, LookupStringDeclarations.HEIGHTUNIT, ColumnStringDeclarations.HEIGHT_TYPE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.SUBSCRIBERVALUE, LookupStringDeclarations.SUBSCRIBER, ColumnStringDeclarations.SUBSCRIBER);

            //if prnegativeapplied is true then to add binding required for PRNegative fields
            if (this.model.IsPRNEGATIVEApplied)
            {
                // These four tables are bound under the same IsPRNEGATIVEApplied flag that gates
                // their listeners in AddWeakEventListener, so changes to the flag's handling
                // should go to both methods.
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME, PropertyStringDeclarations.LNAMENGVALUE, LookupStringDeclarations.LNAMENEGATIVE, ColumnStringDeclarations.CODE);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME, PropertyStringDeclarations.FNAMENGVALUE, LookupStringDeclarations.FNAMENEGATIVE, ColumnStringDeclarations.CODE);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB, PropertyStringDeclarations.DOBVALUE, LookupStringDeclarations.DOBNEGATIVE, ColumnStringDeclarations.CODE);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT, PropertyStringDeclarations.WEIGHTVALUE, LookupStringDeclarations.WEIGHTNEGATIVE, ColumnStringDeclarations.CODE);
            }
        }

        //to add weak event handlers
        /// <summary>
        /// to add weak event listener on different models that needs to be subscribed for Validation
        /// </summary>
        private void AddWeakEventListener()
        {
            // The handlers are attached through AddWeakEventListener overloads. Most calls name
            // one property as a third argument, while the OnValueChanged and OnChanged calls pass
            // no property name.
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnStateChanged), ColumnStringDeclarations.STATE);
            this.AddWeakEventListener(this.model, new System.ComponentModel.PropertyChangedEventHandler(OnNameUnknownChanged), "IsNameUnknown");
            this.AddWeakEventListener(this.model, new System.ComponentModel.PropertyChangedEventHandler(OnAddressUnknownChanged), "IsAddressUnknown");
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnDOBChanged), ColumnStringDeclarations.DOB);

            // OnValueChanged is attached to both PT_MAIN and PT_RELATIVES, so both tables reach
            // the same handler.
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnValueChanged));
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_RELATIVES], new System.ComponentModel.PropertyChangedEventHandler(OnValueChanged));

            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnZIPChanged), ColumnStringDeclarations.ZIP);
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnCITYChanged), ColumnStringDeclarations.CITY);

            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnChanged));
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new System.ComponentModel.PropertyChangedEventHandler(OnInternationalAddressChanged), ColumnStringDeclarations.COUNTRY);
            this.AddWeakEventListener(this.model, new System.ComponentModel.PropertyChangedEventHandler(OnComboCityChanged), "ComboCity");

            //if Is prnegativeapplied is true than add validation for edit by location
            if (this.model.IsPRNEGATIVEApplied)
            {
                // Each negative-patient table gets its own handler for its CODE property,
                // registered only when IsPRNEGATIVEApplied is true.
                this.AddWeakEventListener(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME], new System.ComponentModel.PropertyChangedEventHandler(OnLastNameChanged), "CODE");
                this.AddWeakEventListener(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME], new System.ComponentModel.PropertyChangedEventHandler(OnFirstNameChanged), "CODE");
                this.AddWeakEventListener(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB], new System.ComponentModel.PropertyChangedEventHandler(OnDOBPertinentChanged), "CODE");
                this.AddWeakEventListener(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT], new System.ComponentModel.PropertyChangedEventHandler(OnWeightPertinentChanged), "CODE");
            }
        }

        #endregion
    }
}
