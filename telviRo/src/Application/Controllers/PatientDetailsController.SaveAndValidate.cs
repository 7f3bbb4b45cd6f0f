/*
 * Validates and saves the patient details screen, then writes the patient and their related
 * records. SavePatientDetails trims and defaults a few PT_MAIN fields and runs the ZIP, SSN, phone
 * and DOB checks, which stop at the first failure. If the body type derived from sex and age has
 * changed, it may ask before deleting an injury assessment. It then normalizes age, saves PT_MAIN
 * before PR_MAIN, and calls the barrier, race, DNR, email, phone, MOLST and PR_NEGATIVE savers.
 * Those helpers work on the controller's shared Tables rows. The race, DNR and phone savers write
 * a summary column into PT_MAIN and save it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views;
using telviRo.Application.Views.ValidationRules;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
	/// <summary>
	/// This Class is used to manage Patient Details.
	/// </summary>
	public partial class PatientDetailsController : Framework.Controller
	{
        #region Private Methods
		/// <summary>
		/// This is used to Save Patient Details.
		/// </summary>
		/// <param name="model">This contains patient details model</param>
		private void SavePatientDetails(PatientDetailsViewModel model)
		{
			// Everything below runs inside the tracer scope, including early returns.
			using (new Tracer("PatientDetailsController-SavePatientDetails"))
			{
			    // Both rows come from the controller's shared Tables and are edited in place;
			    // later helpers read the same rows.
			    var ptMainRow = Tables[TableStringDeclarations.PT_MAIN];
			    var prMainRow = Tables[TableStringDeclarations.PR_MAIN];

			    // The DOB and intake date are compared by date part further down to find a patient
			    // born on the intake day.
			    var dob = Convert.ToDateTime(ptMainRow[ColumnStringDeclarations.DOB]);
			    var intakeDate = Convert.ToDateTime(prMainRow[ColumnStringDeclarations.DT_DISP]);

			    // Age and age type are captured before any edits, so the branches below write back
			    // these captured values and not anything changed since.
			    double age = ptMainRow[ColumnStringDeclarations.AGE].GetDouble();
			    string ageType = ptMainRow[ColumnStringDeclarations.AGE_TYPE].ToSafeString();

			    // Trim spaces
			    ptMainRow.IsStopRaiseChange = true;
			    ptMainRow[ColumnStringDeclarations.ZIP] = ptMainRow[ColumnStringDeclarations.ZIP].ToSafeString().Trim();
			    ptMainRow[ColumnStringDeclarations.PHONE] = ptMainRow[ColumnStringDeclarations.PHONE].ToSafeString().Trim();
			    ptMainRow[ColumnStringDeclarations.SSN] = ptMainRow[ColumnStringDeclarations.SSN].ToSafeString().Trim();
			    // HEIGHT_TYPE defaults to "in" when empty; this and the trims above happen while
			    // IsStopRaiseChange is true.
			    if (string.IsNullOrEmpty(ptMainRow[ColumnStringDeclarations.HEIGHT_TYPE].ToSafeString()))
			    {
			        ptMainRow[ColumnStringDeclarations.HEIGHT_TYPE] = "in";
			    }
			    // The flag is cleared again here, so the later writes in this method run with it
			    // false.
			    ptMainRow.IsStopRaiseChange = false;

			    // The && chain short-circuits, so only the first failing check runs and nothing is
			    // saved after a failure.
			    if (IsValidZIPCode() && IsValidSSN() && IsvalidPhoneNumber() && IsValidDOB())
				{
                    // Defaults to Yes so the save goes ahead when no prompt is needed; only a No
                    // answer below skips the save block, while the age handling still runs.
                    var dialogResult = CustomDialogResult.Yes;
                    if (chartDetails != null)
                    {
                        // The mismatch prompt is only for an existing patient (PTID above zero)
                        // whose injury assessment has already been done.
                        if (chartDetails.PTID > 0 && injuryAssessmentPerformed)
                        {
                            if (this.IsHumanBodyTypeChanged())
                            {
                                dialogResult = this.messageBoxService.ShowYesNo(StringDeclarations.Information, MessageDeclarations.DataMismatch, CustomDialogIcon.Warning);
                                if (dialogResult == CustomDialogResult.Yes)
                                {
                                    // On Yes, the assessment for this PRID is deleted and
                                    // InjuryAssessmentController is sent UpdateRecords.
                                    surveyService.DeleteInjuryAssessment(chartDetails.PRID);

                                    messenger.Send<object, InjuryAssessmentController>(StringDeclarations.UpdateRecords);
                                }
                            }
                        }
                    }

				    // A driver's license number without a license state blocks the save with a
				    // warning; nothing is written.
				    if (!string.IsNullOrEmpty(this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DL].ToSafeString()) &&
                        string.IsNullOrEmpty(this.model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DL_STATE].ToSafeString()))
				    {
				        this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.MissingDLState, CustomDialogIcon.Warning);
				        return;
				    }

					// ValidAge shows its own message, so a failure just returns.
					if (!ValidAge())
						return;

				    // For a patient born on the intake day, an hours-based age under 24 is kept
				    // and anything else is cleared. For example, type "H" with age 5 keeps "5",
				    // while type "d" with age 1 clears both columns.
				    if ((dob.Date == intakeDate.Date) && !string.IsNullOrEmpty(ptMainRow[ColumnStringDeclarations.DOB].ToSafeString()))
				    {
				        if (ageType.ToLower() == "h" && age < 24)
				        {
				            ptMainRow[ColumnStringDeclarations.AGE_TYPE] = ageType;
				            // Inside this branch the age type is "h", so the null case can't occur
				            // and the age is always written as its string.
				            ptMainRow[ColumnStringDeclarations.AGE] = (string.IsNullOrEmpty(ageType) && age == 0 ? null : Convert.ToString(age));
				        }
				        else
				        {
				            ptMainRow[ColumnStringDeclarations.AGE_TYPE] = null;
				            ptMainRow[ColumnStringDeclarations.AGE] = null;
				        }
				    }
				    else if (ptMainRow[ColumnStringDeclarations.DOB] == null)
                    {
				        // With no DOB, the captured values are written back; age becomes null only
				        // when the type is empty and the age is 0 (type "y", age 0 stores "0").
				        ptMainRow[ColumnStringDeclarations.AGE_TYPE] = ageType;
				        ptMainRow[ColumnStringDeclarations.AGE] = (string.IsNullOrEmpty(ageType) && age == 0 ? null : Convert.ToString(age));
				    }
                    else
                    {
				        // Any other DOB is passed to OnDOBChanged, which is called with null
				        // sender and arguments.
				        this.OnDOBChanged(null, null);
				    }

                    // Records are written only when no prompt was shown or the user answered Yes.
                    if (dialogResult == CustomDialogResult.Yes)
					{
						//Storing State according as SingleResponsibility Principle
						//only Saving state if the new unknown data else updating the Patient Rows
					    if (patientsDetails.IsPatient)
					    {
					        // An unknown name clears the suffix. An unknown address also clears
					        // STATE and ZIP, but only when patientsDetails has no state.
					        if (this.model.IsNameUnknown)
					        {
					            ptMainRow[ColumnStringDeclarations.SUFFIX] = string.Empty;
					        }

					        if (string.IsNullOrEmpty(patientsDetails.State) && this.model.IsAddressUnknown)
					        {
					            ptMainRow[ColumnStringDeclarations.STATE] = string.Empty;
					            ptMainRow[ColumnStringDeclarations.ZIP] = string.Empty;
					        }

					        // PT_MAIN is saved first; its PTID is then copied into PR_MAIN so the
					        // encounter row points at the saved patient.
					        patientInformationService.SavePatientDetails(ptMainRow, ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);

					        prMainRow[ColumnStringDeclarations.PTID] = ptMainRow[ColumnStringDeclarations.PTID];
					        patientInformationService.SavePatientDetails(prMainRow, ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID);

					        // The filtered lists are the old values, split on the delimiter with
					        // empty entries dropped. The saver inserts only codes that are not
					        // already in them.
					        var filteredBarriers = this.GetFilteredBarriers().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
					        SaveBarrierDetails(filteredBarriers);

					        var ptRaceRow = Tables[TableStringDeclarations.PR_PTRACE];
                            // The race and DNR rows get the patient's PTID before their savers add
                            // PRID and the codes.
                            ptRaceRow[ColumnStringDeclarations.PTID] = ptMainRow[ColumnStringDeclarations.PTID];
					        var filteredRaces = this.GetFilteredRaces().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
					        SaveRaceDetails(filteredRaces);

					        var ptDnrRow = Tables[TableStringDeclarations.PR_DNR];
					        ptDnrRow[ColumnStringDeclarations.PTID] = ptMainRow[ColumnStringDeclarations.PTID];
					        var filteredDnr = this.GetFilteredDnr().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
					        SaveDnrDetails(filteredDnr);
					    }
					    else
					    {
					        //To Update pt_main data not prmain
					        patientInformationService.SavePatientDetails(ptMainRow, ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);
					        // Without the patient flag, only PT_MAIN and the relatives row are
					        // saved. SQL_PT_RELATIVES_ID is passed both as the id column and as
					        // the key column.
					        FillRelativeInformation();
					        patientInformationService.SaveRelativeDetails(Tables[TableStringDeclarations.PT_RELATIVES], ColumnStringDeclarations.SQL_PT_RELATIVES_ID, TableStringDeclarations.PT_RELATIVES,
					            ColumnStringDeclarations.SQL_PT_RELATIVES_ID);
                        }

					    // Emails and phones are saved on both paths; SavePhoneDetails may also
					    // save PT_MAIN again with the first phone number.
					    SaveEmailDetails();
					    SavePhoneDetails();

						//save MOLST details only if the lookups are available
						if (lookupForSearch != null & lookupToSave != null)
						{
							// MOLST is saved only when both lookups are non-null.
							SaveMOLSTDetails(originalLookupToSave, lookupToSave);
						}

						if (chartDetails != null)
						{
							// Keeps the chart's gender in step with the saved SEX column.
							chartDetails.Gender = ptMainRow[ColumnStringDeclarations.SEX].ToSafeString();
                        }

						// Age in days is worked out from the age columns as they stand after the
						// normalization above.
						var ageInDay = FenveVoContext.GetDayFromPtMain(ptMainRow[ColumnStringDeclarations.AGE],
							ptMainRow[ColumnStringDeclarations.AGE_TYPE].ToSafeString(),
							ptMainRow[ColumnStringDeclarations.DOB]);

						// 2920 days is 8 × 365; at or above it the brachial pulse record for this
						// PRID is updated.
						const double pediatricLimit = 2920.0;
						if (ageInDay >= pediatricLimit)
						{
						    patientInformationService.UpdateBrachialPulseRecord(chartDetails.PRID);
						}

						// If PRNEGATIVE is applied on any of the required field, then save into pr_negative
						if (this.model.IsPRNEGATIVEApplied)
						{
							// Each of the four PR_NEGATIVE rows is tagged with its element
							// constant and saved into the same PR_NEGATIVE table.
							Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME][ColumnStringDeclarations.ELEMENT] = LASTNAME_ELEMENT;
							patientInformationService.SavePRNegative(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME], TableStringDeclarations.PR_NEGATIVE,
								ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);

							Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME][ColumnStringDeclarations.ELEMENT] = FIRSTNAME_ELEMENT;
							patientInformationService.SavePRNegative(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME], TableStringDeclarations.PR_NEGATIVE,
								ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);

							Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB][ColumnStringDeclarations.ELEMENT] = DOB_ELEMENT;
							patientInformationService.SavePRNegative(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB], TableStringDeclarations.PR_NEGATIVE,
								ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);

							Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT][ColumnStringDeclarations.ELEMENT] = WEIGHT_ELEMENT;
							patientInformationService.SavePRNegative(Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT], TableStringDeclarations.PR_NEGATIVE,
								ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);
						}

						//To close the popup
						this.model.Close();
					}
				}
			}
		}

		/// <summary>
		/// Savings the Email Details
		/// </summary>
		private void SaveEmailDetails()
		{
			//Save Email ADD/REMOVE Common Functionality
			if (copyOfCollectionEmail != null && model.CollectionEmail != null)
			{
				//Delete(Remove button) cache that is in database
				foreach (var item in copyOfCollectionEmail)
				{
					// Counts current items that share this cached id; zero means the entry was
					// removed on screen, so its stored record is deleted.
					var deleteValue = (
						from EmailDetail in model.CollectionEmail where EmailDetail.EmailDetailsId == item.EmailDetailsId select EmailDetail
					).Count();

					if (deleteValue == 0)
					{
						patientInformationService.DeleteEmailDetails(item.EmailDetailsId);
					}
				}

				//Add
				foreach (var item in model.CollectionEmail.Where(o => o.EmailDetailsId == 0))
				{
					// The blank row is reused for every item, so it is cleared first to stop
					// values from the previous item carrying over.
					ClearRow(blankRowPrPTEMAIL);
					blankRowPrPTEMAIL[ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
					// New emails (id 0) take PTID from PT_MAIN and PRID from the chart; a null SQL
					// id makes the save create a record.
					blankRowPrPTEMAIL[ColumnStringDeclarations.PRID] = chartDetails.PRID;
					blankRowPrPTEMAIL["EMAIL"] = item.EmailAddress;
					blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE] = item.EmailTypeValue;
					blankRowPrPTEMAIL[ColumnStringDeclarations.SQL_PR_PT_EMAIL_ID] = null;
					patientInformationService.SavePatientDetails(blankRowPrPTEMAIL, ColumnStringDeclarations.SQL_PR_PT_EMAIL_ID, TableStringDeclarations.PR_PT_EMAIL, "");
				}

				//Modify
				foreach (var item in model.CollectionEmail.Where(o => o.EmailDetailsId > 0))
				{
					// Existing emails keep their own PTID, PRID and SQL id, so the save targets
					// that record.
					ClearRow(blankRowPrPTEMAIL);
					blankRowPrPTEMAIL[ColumnStringDeclarations.PTID] = item.Ptid;
					blankRowPrPTEMAIL[ColumnStringDeclarations.PRID] = item.Prid;
					blankRowPrPTEMAIL["EMAIL"] = item.EmailAddress;
					blankRowPrPTEMAIL[ColumnStringDeclarations.EMAIL_TYPE] = item.EmailTypeValue;
					blankRowPrPTEMAIL[ColumnStringDeclarations.SQL_PR_PT_EMAIL_ID] = item.EmailDetailsId;
					patientInformationService.SavePatientDetails(blankRowPrPTEMAIL, ColumnStringDeclarations.SQL_PR_PT_EMAIL_ID, TableStringDeclarations.PR_PT_EMAIL, "");
				}
			}
		}

		/// <summary>
		/// Savings the Phone Details
		/// </summary>
		private void SavePhoneDetails()
		{
			//Save Phone ADD/REMOVE Common Functionality
			if (copyOfCollectionPhone != null && model.CollectionPhone != null)
			{
				//Delete(Remove button) cache that is in database
				foreach (var item in copyOfCollectionPhone)
				{
					// Same removal check as for emails: a cached phone id missing from the current
					// collection is deleted.
					int deleteValue = (
						from phonedetails in model.CollectionPhone where phonedetails.PhoneDetailsId == item.PhoneDetailsId select phonedetails
					).Count();

					if (deleteValue == 0)
					{
						patientInformationService.DeletePhoneDetails(item.PhoneDetailsId);
					}
				}

				//Add
				foreach (var item in model.CollectionPhone.Where(o => o.PhoneDetailsId == 0))
				{
					ClearRow(blankRowPrPTPHONE);
					blankRowPrPTPHONE[ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
					blankRowPrPTPHONE[ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    blankRowPrPTPHONE["PHONE_NUMBER"] = item.PhoneNumber.ToSafeString();
					blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3] = item.PhoneTypeValue;
					blankRowPrPTPHONE[ColumnStringDeclarations.SQL_PR_PT_PHONE_ID] = null;
					// New phones get ID from GetMaxphoneNumberSeq for this PRID and PTID. Edited
					// phones keep their stored PhoneDetailsSeq.
					blankRowPrPTPHONE[ColumnStringDeclarations.ID] = patientInformationService.GetMaxphoneNumberSeq(chartDetails.PRID, Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].SafeConvert<decimal>());
					patientInformationService.SavePatientDetails(blankRowPrPTPHONE, ColumnStringDeclarations.SQL_PR_PT_PHONE_ID, TableStringDeclarations.PR_PT_PHONE, "");
				}

				//Modify
				foreach (var item in model.CollectionPhone.Where(o => o.PhoneDetailsId > 0))
				{
					// Cleared before each edited phone for the same reason as the add loop.
					ClearRow(blankRowPrPTPHONE);
					blankRowPrPTPHONE[ColumnStringDeclarations.PTID] = item.Ptid;
					blankRowPrPTPHONE[ColumnStringDeclarations.PRID] = item.Prid;
					blankRowPrPTPHONE["PHONE_NUMBER"] = item.PhoneNumber.ToSafeString();
					blankRowPrPTPHONE[ColumnStringDeclarations.NEMSIS3] = item.PhoneTypeValue;
					blankRowPrPTPHONE[ColumnStringDeclarations.SQL_PR_PT_PHONE_ID] = item.PhoneDetailsId;
					blankRowPrPTPHONE[ColumnStringDeclarations.ID] = item.PhoneDetailsSeq;
					patientInformationService.SavePatientDetails(blankRowPrPTPHONE, ColumnStringDeclarations.SQL_PR_PT_PHONE_ID, TableStringDeclarations.PR_PT_PHONE, "");
				}
			}

			// This runs even when the collections are null: it reloads every stored phone for the
			// patient to pick a summary number.
			var ptIdValue = Convert.ToDecimal(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID]);
			DataTable dttable = patientInformationService.GetPhoneInformationDetails(ptIdValue);
			string phone = string.Empty;

			string firstRowString = null;
			foreach (DataRow dr in dttable.Rows)
			{
				// Numbers are joined with the delimiter, and the split below drops empty entries.
				// With rows "" and "555", the first non-empty number is "555".
				firstRowString += dr["PHONE_NUMBER"].ToSafeString() + StringDeclarations.StringDelimiter;
			}

			// Stays null only when no phone rows came back; PT_MAIN.PHONE is then left as it was.
			// If every number is empty, PHONE is set to null.
			if (firstRowString != null)
			{
				phone = firstRowString.Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
				Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PHONE] = phone != null ? phone.ToSafeString() : null;

			    var keyValues = new Dictionary<string, object> { { "PTID", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID] } };
				// Re-reads SQL_PT_MAIN_ID from the stored PT_MAIN row for this PTID before saving,
				// so the save is aimed at that row.
				TableRow getTablerow = this.patientInformationService.GetTableRow("PT_MAIN", keyValues);
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SQL_PT_MAIN_ID] = getTablerow.Value("SQL_PT_MAIN_ID").ToSafeString();
                patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);
			}
		}

		/// <summary>
		/// This method is used to save Barrier details.
		/// </summary>
		/// <param name="oldBarriers">This contains list of old barriers.</param>
		private void SaveBarrierDetails(string[] oldBarriers)
		{
			string[] newBarriersToCareList = null;

			// The shared PR_BARRIERS row carries the PRID, and its CODE column holds the selected
			// codes as one delimited string.
			Tables[TableStringDeclarations.PR_BARRIERS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
			newBarriersToCareList = Tables[TableStringDeclarations.PR_BARRIERS][ColumnStringDeclarations.CODE].ToSafeString().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

			if (newBarriersToCareList != null && allBarriersToCareTable != null && Tables[TableStringDeclarations.PR_BARRIERS] != null && oldBarriers != null)
			{
				// Deletes are driven by allBarriersToCareTable, not by oldBarriers. Each row there
				// whose code is no longer selected is deleted through the shared row's SQL id.
				foreach (DataRow row in allBarriersToCareTable.Rows)
				{
					if (!newBarriersToCareList.Contains(row[ColumnStringDeclarations.CODE].ToSafeString()))
					{
						Tables[TableStringDeclarations.PR_BARRIERS][ColumnStringDeclarations.SQL_PR_BARRIERS_ID] = row[ColumnStringDeclarations.SQL_PR_BARRIERS_ID];
						patientInformationService.DeleteBarriers(Tables[TableStringDeclarations.PR_BARRIERS]);
					}
				}

				// Only codes missing from oldBarriers are inserted. With old {A,B} and new {B,C},
				// C is inserted and B is left alone.
				foreach (var barrier in newBarriersToCareList)
				{
					if (!oldBarriers.Contains(barrier))
					{
						// CODE is overwritten with a single code for each insert, so afterwards
						// the row holds the last inserted code instead of the list.
						Tables[TableStringDeclarations.PR_BARRIERS][ColumnStringDeclarations.CODE] = barrier;
						patientInformationService.InsertBarriers(Tables[TableStringDeclarations.PR_BARRIERS]);
					}
				}
			}
		}

		/// <summary>
		/// This method is used to save race details.
		/// </summary>
		/// <param name="oldRacevalue">This contains list of old race.</param>
		private void SaveRaceDetails(string[] oldRacevalue)
		{
			string[] newRaceList = null;
            // Works the same way as the barrier saver, on the PR_PTRACE row keyed by RACE_ID.
            DataRow ptRaceRow = Tables[TableStringDeclarations.PR_PTRACE];
            DataRow ptMainRow = Tables[TableStringDeclarations.PT_MAIN];

            ptRaceRow[ColumnStringDeclarations.PRID] = chartDetails.PRID;
            newRaceList = ptRaceRow[ColumnStringDeclarations.RACE_ID].ToSafeString().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

			if (newRaceList != null && allRaceValueTable != null && ptRaceRow != null && oldRacevalue != null)
			{
			    foreach (DataRow row in allRaceValueTable.Rows)
			    {
			        // Race rows whose RACE_ID is no longer selected are deleted through the shared
			        // row's SQL_PR_PT_RACE_ID.
			        if (!newRaceList.Contains(row[ColumnStringDeclarations.RACE_ID].ToSafeString()))
			        {
			            ptRaceRow[ColumnStringDeclarations.SQL_PR_PT_RACE_ID] = row[ColumnStringDeclarations.SQL_PR_PT_RACE_ID];
			            patientInformationService.DeleteRaces(ptRaceRow);
			        }
			    }

			    string newRaceValue = string.Empty;
                // PT_MAIN.RACE gets the first selected race, or null when none is selected;
                // PT_MAIN is then saved again with a freshly read SQL_PT_MAIN_ID.
                newRaceValue = newRaceList.FirstOrDefault();
                ptMainRow[ColumnStringDeclarations.RACE] = newRaceValue != null ? newRaceValue.ToSafeString() : null;
                var keyValues = new Dictionary<string, object> { { "PTID", ptMainRow[ColumnStringDeclarations.PTID] } };
                TableRow tempTablerow = this.patientInformationService.GetTableRow("PT_MAIN", keyValues);
                ptMainRow[ColumnStringDeclarations.SQL_PT_MAIN_ID] = tempTablerow.Value("SQL_PT_MAIN_ID").ToSafeString();
                patientInformationService.SavePatientDetails(ptMainRow, ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);

				// Inserts run after the PT_MAIN save and only for races missing from the old list.
				foreach (var race in newRaceList)
				{
					if (!oldRacevalue.Contains(race))
					{
						ptRaceRow[ColumnStringDeclarations.RACE_ID] = race;
						patientInformationService.InsertRaces(ptRaceRow);
					}
				}
			}
		}

		/// <summary>
		/// This method is used to save DNR details.
		/// </summary>
		/// <param name="oldDnrvalue">This contains list of old DNR values.</param>
		private void SaveDnrDetails(string[] oldDnrvalue)
		{
			string[] newDnrList = null;
			// DNR codes travel in the ID column of the shared PR_DNR row and follow the same
			// delete, summary and insert steps as races.
			Tables[TableStringDeclarations.PR_DNR][ColumnStringDeclarations.PRID] = chartDetails.PRID;
			newDnrList = Tables[TableStringDeclarations.PR_DNR][ColumnStringDeclarations.ID].ToSafeString().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

			if (newDnrList != null && allDnrValueTable != null && Tables[TableStringDeclarations.PR_DNR] != null && oldDnrvalue != null)
			{
				foreach (DataRow row in allDnrValueTable.Rows)
				{
					if (!newDnrList.Contains(row[ColumnStringDeclarations.ID].ToSafeString()))
					{
						Tables[TableStringDeclarations.PR_DNR][ColumnStringDeclarations.SQL_PR_DNR_ID] = row[ColumnStringDeclarations.SQL_PR_DNR_ID];
						patientInformationService.DeleteDnr(Tables[TableStringDeclarations.PR_DNR]);
					}
				}

				string newDnrValue = string.Empty;
				newDnrValue = newDnrList.FirstOrDefault();
				// PT_MAIN.DNR stores the first selected DNR value, or null when none is selected.
				Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DNR] = newDnrValue != null ? newDnrValue.ToSafeString() : null;
                var keyValues = new Dictionary<string, object> { { "PTID", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID] } };
                TableRow tablerow = this.patientInformationService.GetTableRow("PT_MAIN", keyValues);
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SQL_PT_MAIN_ID] = tablerow.Value("SQL_PT_MAIN_ID").ToSafeString();
                patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);

				foreach (var dnr in newDnrList)
				{
					// Only DNR values missing from the old list are inserted; ID is overwritten
					// for each one.
					if (!oldDnrvalue.Contains(dnr))
					{
						Tables[TableStringDeclarations.PR_DNR][ColumnStringDeclarations.ID] = dnr;
						patientInformationService.InsertDnr(Tables[TableStringDeclarations.PR_DNR]);
					}
				}
			}
		}

		/// <summary>
		///  This is used to validate the Age.
		/// </summary>
		/// <returns>Result as Boolean value.</returns>
		private bool ValidAge()
		{
			bool isValidAge = true;
			string age = model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].ToSafeString();
			string ageType = model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();

			// Age and age type must be both filled or both empty. For example, "5" with no type
			// fails, and a type with no age fails too.
			if ((!string.IsNullOrEmpty(age) && string.IsNullOrEmpty(ageType)) || (string.IsNullOrEmpty(age) && !string.IsNullOrEmpty(ageType)))
			{
				messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.MissingAgeInfo, CustomDialogIcon.Warning);
				isValidAge = false;
			}

			return isValidAge;
		}

		/// <summary>
		/// This is used to get the is human body type changed.
		/// </summary>
		/// <returns>The result as boolean.</returns>
		private bool IsHumanBodyTypeChanged()
		{
			// Uses only the gender and age comparison.
			bool isGenderOrAgeChanged = this.IsGenderOrAgeChanged();
			return isGenderOrAgeChanged;
		}

		/// <summary>
		/// This is used to get the is human body type changed.
		/// </summary>
		/// <returns>The result as boolean.</returns>
		private bool IsGenderOrAgeChanged()
		{
			var isChanged = false;
			var sex = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();
			var dob = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB];
			var ageType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
			var age = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE];
			// Works out the body type from the current sex and age in days and compares it with
			// originalBodyType; any difference counts as a change.
			var days = FenveVoContext.GetDayFromPtMain(age, ageType, dob);
			if (this.originalBodyType != GetBodyType(sex, days))
			{
				isChanged = true;
			}

			return isChanged;
		}

		/// <summary>
		/// Maps gender and age in days to a body type letter. For example, 500 days (1.37 years)
		/// gives "I", 3650 days (10 years) gives "C", and 7300 days for "F" gives "F". Null days
		/// falls back to gender, and a negative age fails both range checks and also falls to
		/// gender.
		/// </summary>
		private static string GetBodyType(string pGender, double? ageInDays)
		{
			var bodyType = "M";
			if (ageInDays != null)
			{
				var ageInYears = (double)(ageInDays.Value / 365.0);
				if (ageInYears >= 0 && ageInYears < 2.0)
				{
					bodyType = "I";
				}
				else if (ageInYears > 0 && ageInYears < 15.0)
				{
					bodyType = "C";
				}
				else if (pGender == "F")
				{
					bodyType = "F";
				}
				else
				{
					bodyType = "M";
				}
			}
			else if (pGender == "F")
			{
				bodyType = "F";
			}
			else
			{
				bodyType = "M";
			}

			return bodyType;
		}

		/// <summary>
		/// This is used to Validate the Date Of Birth.
		/// </summary>
		/// <returns>Result as Boolean value.</returns>
		private bool IsValidDOB()
		{
			// The DOB passes only when it is strictly before the current time; a future DOB fails.
			DateTime date = Convert.ToDateTime(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]);
			TimeSpan duration = System.DateTime.Now.Subtract(date);

			if (duration.TotalHours > 0)
			{
				return true;
			}

			messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.ValidDateOfBirth, CustomDialogIcon.Information);
			return false;
		}

		/// <summary>
		/// This is used to Validate the ZIP Code.
		/// </summary>
		/// <returns>Result as Boolean value.</returns>
		private bool IsValidZIPCode()
		{
			// The postal code is checked against Canadian or US format, depending on the model's
			// IsCanadianAddress flag.
			if (!StringExtensions.IsValidZipCode(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].ToSafeString(), (this.model.IsCanadianAddress ? ZipCodeType.Canada : ZipCodeType.Usa)))
			{
				messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.ValidPostalCode, CustomDialogIcon.Information);
				return false;
			}

			return true;
		}

		/// <summary>
		/// This is used to Validate the SSN Number.
		/// </summary>
		/// <returns>Result as Boolean value.</returns>
		private bool IsValidSSN()
		{
			// A failed SSN rule shows a message and stops the save.
			if (!SSNValidationRule.Validate(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SSN].ToSafeString()))
			{
				messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.ValidSSN, CustomDialogIcon.Information);
				return false;
			}

			return true;
		}
		#endregion
	}
}
