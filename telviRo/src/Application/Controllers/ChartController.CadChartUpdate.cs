/*
 * Merges one incoming data row into the open chart's cached tables and into related stored rows.
 * UpdateCADChart reads each source column by name through GetColumnValue or
 * GetColumnValueAsObject, normalises timestamps with ValidateDataTime, and writes through the
 * UpdateTableColumn overloads, which fill only blank targets unless told to overwrite. Pickup and
 * destination locations are gated by IsAddressEmpty and go either to the chart's address rows or
 * to hospital rows, each saved through ChartService. The patient row is saved the same way when
 * the chart has a patient, and the method ends by re-showing the first checked page. The other
 * helpers refresh the chart title and save two-way relative links.
 */
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Framework.Dynamic.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace telviRo.Application.Controllers
{
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        #region v5
        public void UpdateCADChart(DataRow row)
        {
            // These two codes drive the location branches below; IsAddressEmpty tests the hospital
            // case against the literal 2, so the values must stay in step with it.
            int LocationRefTypeAddress = 1;
            int LocationRefTypeHospital = 2;

            // Every call without a final true goes through the object overload with overwrite
            // false, so an incoming value lands only where the cached PR_MAIN column is still
            // blank, and data already in the chart is kept.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.BASE_ID, GetColumnValue(row, ColumnStringDeclarations.BASE_ID).GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.UNIT_ID, GetColumnValue(row, ColumnStringDeclarations.UNIT_ID).GetNullableDecimal());
            // Several source columns have names that differ from their chart columns, so each
            // pairing is spelled out here rather than looped over.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.RESPONSE_CODE, GetColumnValue(row, "RESPONSE_CODE_ID").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DISPCOMP, GetColumnValue(row, "MEDICAL_CATEGORY_ID").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.OUTCOME, GetColumnValue(row, "OUTCOME_ID").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REC_MODE, GetColumnValue(row, ColumnStringDeclarations.REC_MODE).GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REF_MODE, GetColumnValue(row, ColumnStringDeclarations.REF_MODE).GetNullableDecimal());
            // The trailing false is the default overwrite flag, so text fields follow the same
            // blank-only rule as the numeric ones.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SCENEGRID, GetColumnValue(row, "REF_GRID"), false);
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.HPI, GetColumnValue(row, "COMMENTS"), false);
           
            // A DateTime? argument selects the timestamp overload, which also writes only into a
            // blank column and drops values that are null or fall in year 1900 or earlier.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_ARVREC, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_ARVREC)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_ARRIVE, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_ARRIVE)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_AVAILABLE, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_AVAILABLE)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_CANCEL, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_CANCEL)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_DISP, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_DISP)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_ENROUTE, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_ENROUTE)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_LVREF, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_LVREF)));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_REC, ValidateDataTime(GetColumnValue(row, ColumnStringDeclarations.DT_REC)));

            // These timestamps are read from source columns whose names differ from the chart
            // columns, for example DT_LVBED feeding DT_LVPT.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_CUSTOM_TIME1, ValidateDataTime(GetColumnValue(row,"DT_CUSTOM1")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_CUSTOM_TIME2, ValidateDataTime(GetColumnValue(row,"DT_CUSTOM2")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_CUSTOM_TIME3, ValidateDataTime(GetColumnValue(row,"DT_CUSTOM3")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_CUSTOM_TIME4, ValidateDataTime(GetColumnValue(row,"DT_CUSTOM4")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_FRESP, ValidateDataTime(GetColumnValue(row,"DT_FIRSTRESP")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_INJURY, ValidateDataTime(GetColumnValue(row,"DT_INJURY")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_INQTRS, ValidateDataTime(GetColumnValue(row,"DT_INQUARTERS")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_LVPT, ValidateDataTime(GetColumnValue(row,"DT_LVBED")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_NOTIFY, ValidateDataTime(GetColumnValue(row,"DT_NOTIFIED")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_STANDBY, ValidateDataTime(GetColumnValue(row,"DT_STANDBY")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DT_TXCARE, ValidateDataTime(GetColumnValue(row,"DT_TXCARE")));
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.EMD_CARD, GetColumnValue(row, "EMD_CODE").GetNullableDecimal());
            // The vehicle position is stored only when both parts are present, as one "lat,lon"
            // string: latitude "40.1" and longitude "-75.2" become "40.1,-75.2".
            if (!String.IsNullOrEmpty(GetColumnValue(row, "GPS_LAT")) && !String.IsNullOrEmpty(GetColumnValue(row, "GPS_LON")))
            {
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.VEHCGPS, GetColumnValue(row, "GPS_LAT") + "," + GetColumnValue(row, "GPS_LON"), false);
            }
            // A source column that is missing from the row yields an empty string before
            // conversion, so its chart column is offered whatever GetNullableDecimal makes of an
            // empty value.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.IFR, GetColumnValue(row, "IFR").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LPM_PT, GetColumnValue(row, "LPM").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LPM_END, GetColumnValue(row, "MILES_END").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LPM_START, GetColumnValue(row, "MILES_START").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LPM_ATREC, GetColumnValue(row, "MILES_REC").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LPM_ATREF, GetColumnValue(row, "MILES_REF").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LPM_TOT, GetColumnValue(row, "TOT_MILES").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.TRIAGE_COLOR, GetColumnValue(row, "MCI").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LOCALID, GetColumnValue(row, "SECONDARY_RECORD_ID").GetNullableDecimal());
            // The dotted names are looked up as literal column names of the incoming table; no
            // table join happens here.
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SCHED, GetColumnValue(row, "SCHEDULED.EVTEZA_ID").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.IH, GetColumnValue(row, "IH.EVTEZA_ID").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REF_MD, GetColumnValue(row, "REQUESTOR_NAME").GetNullableDecimal());
            UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.TAIL_NUMBER, GetColumnValue(row, "UNIT_REGISTRATION").GetNullableDecimal());
                        
            // The pickup location is taken when the incoming type matches the stored one, or when
            // the stored location is blank per IsAddressEmpty. A null stored type converts to 0,
            // which IsAddressEmpty handles as an address check.
            if (GetColumnValue(row, "REF_TYPE").GetNullableDecimal() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].GetNullableDecimal()
                || IsAddressEmpty(1, Convert.ToInt32(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE])))
            {
                // The type is the one field written with overwrite true, so it always follows the
                // incoming row once the gate above passes; the id after it still only fills a
                // blank.
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REF_TYPE, GetColumnValue(row, "REF_TYPE").GetNullableDecimal(), true);
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REF_ID, GetColumnValue(row, "REF_ID").GetNullableDecimal());

                // A type of 0 is handled like an address, so a row without a typed location still
                // fills the chart's own address record.
                if (GetColumnValue(row, "REF_TYPE").GetNullableDecimal() == LocationRefTypeAddress || GetColumnValue(row, "REF_TYPE").GetNullableDecimal() == 0)
                {
                    // REFREC 1 selects the chart's pickup address row, the same row IsAddressEmpty
                    // inspects for refrec 1.
                    var patientAddress = ChartService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID }, { ColumnStringDeclarations.REFREC, 1 } });
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.NAME, GetColumnValue(row, "REF_NAME"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.NAME, GetColumnValue(row, "REF_NAME"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.ADDR1, GetColumnValue(row, "REF_ADDR"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.CITY, GetColumnValue(row, "REF_CITY"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.STATE, GetColumnValue(row, "REF_STATE"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.ZIP, GetColumnValue(row, "REF_ZIP"), false);
                    // The address row is persisted at once, keyed on its SQL id column, rather
                    // than waiting for a later save of the cached tables.
                    ChartService.SaveTableRow(patientAddress, TableStringDeclarations.PR_ADDRESS, ColumnStringDeclarations.SQL_PR_ADDRESS_ID, ColumnStringDeclarations.SQL_PR_ADDRESS_ID);
                }
                else if (GetColumnValue(row, "REF_TYPE").GetNullableDecimal() == LocationRefTypeHospital)
                {
                    // The hospital row is looked up by the incoming REF_ID string, and that id is
                    // written into the row's own id column if blank so the save has a key.
                    var hospitalRow = ChartService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<string, object> { { ColumnStringDeclarations.HOSP_ID, GetColumnValue(row, "REF_ID") } });
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.HOSP_ID, GetColumnValue(row, "REF_ID"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.NAME, GetColumnValue(row, "REF_NAME"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.ADDR1, GetColumnValue(row, "REF_ADDR"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.CITY, GetColumnValue(row, "REF_CITY"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.STATE, GetColumnValue(row, "REF_STATE"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.ZIP, GetColumnValue(row, "REF_ZIP"), false);
                    // The save is keyed on HOSP_ID, so it targets the hospital record named by
                    // REF_ID, which other charts may also point to.
                    ChartService.SaveTableRow(hospitalRow, TableStringDeclarations.HOSPITAL, ColumnStringDeclarations.HOSP_ID, ColumnStringDeclarations.HOSP_ID);
                }
            }

            // The scene position follows the same both-parts-present rule and "lat,lon" format as
            // the vehicle position.
            if (!String.IsNullOrEmpty(GetColumnValue(row, "REF_LAT")) && !String.IsNullOrEmpty(GetColumnValue(row, "REF_LON")))
            {
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SCENEGPS, GetColumnValue(row, "REF_LAT") + "," + GetColumnValue(row, "REF_LON"), false);
            }

            // The destination mirrors the pickup gate but passes refrec 2 to IsAddressEmpty, so
            // the hospital case checks REC_ID and the address case checks address row 2.
            if (GetColumnValue(row, "REC_TYPE").GetNullableDecimal() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE].GetNullableDecimal() || IsAddressEmpty(2, Convert.ToInt32(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE])))
            {
                // As with the pickup type, the destination type is overwritten while REC_ID only
                // fills a blank.
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REC_TYPE, GetColumnValue(row, "REC_TYPE").GetNullableDecimal(), true);
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REC_ID, GetColumnValue(row, "REC_ID").GetNullableDecimal());

                if (GetColumnValue(row, "REC_TYPE").GetNullableDecimal() == LocationRefTypeAddress || GetColumnValue(row, "REC_TYPE").GetNullableDecimal() == 0)
                {
                    // As in the pickup block, these fields only fill blanks of the destination
                    // address row.
                    var patientAddress = ChartService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID }, { ColumnStringDeclarations.REFREC, 2 } });
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.NAME, GetColumnValue(row, "REC_NAME"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.ADDR1, GetColumnValue(row, "REC_ADDR"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.CITY, GetColumnValue(row, "REC_CITY"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.STATE, GetColumnValue(row, "REC_STATE"), false);
                    UpdateTableColumn(patientAddress, ColumnStringDeclarations.ZIP, GetColumnValue(row, "REC_ZIP"), false);
                    ChartService.SaveTableRow(patientAddress, TableStringDeclarations.PR_ADDRESS, ColumnStringDeclarations.SQL_PR_ADDRESS_ID, ColumnStringDeclarations.SQL_PR_ADDRESS_ID);
                }
                else if (GetColumnValue(row, "REC_TYPE").GetNullableDecimal() == LocationRefTypeHospital)
                {
                    // Destination hospital fields only fill blanks as well, in the stored hospital
                    // row for REC_ID.
                    var hospitalRow = ChartService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<string, object> { { ColumnStringDeclarations.HOSP_ID, GetColumnValue(row, "REC_ID") } });
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.HOSP_ID, GetColumnValue(row, "REC_ID"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.NAME, GetColumnValue(row, "REC_NAME"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.ADDR1, GetColumnValue(row, "REC_ADDR"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.CITY, GetColumnValue(row, "REC_CITY"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.STATE, GetColumnValue(row, "REC_STATE"), false);
                    UpdateTableColumn(hospitalRow, ColumnStringDeclarations.ZIP, GetColumnValue(row, "REC_ZIP"), false);
                    ChartService.SaveTableRow(hospitalRow, TableStringDeclarations.HOSPITAL, ColumnStringDeclarations.HOSP_ID, ColumnStringDeclarations.HOSP_ID);
                }
            }

            // The destination position follows the same both-parts-present rule and "lat,lon"
            // format.
            if (!String.IsNullOrEmpty(GetColumnValue(row, "REC_LAT")) && !String.IsNullOrEmpty(GetColumnValue(row, "REC_LON")))
            {
                UpdateTableColumn(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DESTGPS, GetColumnValue(row, "REC_LAT") + "," + GetColumnValue(row, "REC_LON"), false);
            }

            // Patient fields are merged only when the chart already has a patient id; no patient
            // record is created here.
            if (ChartDetails.PTID > 0)
            {
                // The patient row is fetched by the PTID held in the cached PR_MAIN table, not by
                // ChartDetails.PTID, so both should agree when this runs.
                var patient = ChartService.GetTableRow(TableStringDeclarations.PT_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PTID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] } });
                UpdateTableColumn(patient, ColumnStringDeclarations.FNAME, GetColumnValue(row, "PT_FNAME"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.LNAME, GetColumnValue(row, "PT_LNAME"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.ADDR1, GetColumnValue(row, "PT_ADDR"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.CITY, GetColumnValue(row, "PT_CITY"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.STATE, GetColumnValue(row, "PT_STATE"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.ZIP, GetColumnValue(row, "PT_ZIP"), false);
                // Age and birth date are passed as objects rather than strings, so they use the
                // object overload; the birth date therefore skips the year-1900 filter of the
                // timestamp overload.
                UpdateTableColumn(patient, ColumnStringDeclarations.AGE, GetColumnValueAsObject(row, "PT_AGE"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.AGE_TYPE, GetColumnValue(row, "PT_AGE_TYPE"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.DOB, GetColumnValueAsObject(row, "PT_DOB"), false);
                UpdateTableColumn(patient, ColumnStringDeclarations.SSN, GetColumnValue(row, "PT_SSN"), false);

                // The patient row is saved immediately, keyed on PTID.
                ChartService.SaveTableRow(patient, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID, ColumnStringDeclarations.PTID);
            }

            // Pages from all groups are flattened and the first checked one is chosen; if none is
            // checked, null is passed to UpdateCurrentView.
            Page firstPage = ViewModel.PageGroups.SelectMany(pg => pg.Pages).Where((Page p) => { return p.IsChecked; }).FirstOrDefault();
            UpdateCurrentView(firstPage);
        }

        #region private functions
        /// <summary>
        /// Reports whether a pickup (refrec 1) or destination (refrec 2) location is still unset,
        /// so incoming data may replace it. A hospital type checks only the id column on PR_MAIN;
        /// any other type loads the matching address row and checks its fields.
        /// </summary>
        private bool IsAddressEmpty(int refrec, int type)
        {
            // Type 2 matches LocationRefTypeHospital in UpdateCADChart; every other type,
            // including 0, falls to the address check.
            if (type == 2)
            {
                // refrec 1 maps to REF_ID and any other value to REC_ID; a null decimal means no
                // hospital is linked yet.
                if (Tables[TableStringDeclarations.PR_MAIN][refrec == 1 ? ColumnStringDeclarations.REF_ID : ColumnStringDeclarations.REC_ID].GetNullableDecimal() == null)
                {
                    return true;
                }
                return false;
            }
            else
            {
                // Each call reads the address row from ChartService, not from the cached tables,
                // so it reflects what has been saved.
                var patientAddress = ChartService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID }, { ColumnStringDeclarations.REFREC, refrec } });
                // One non-null field among the eight listed is enough to count the address as
                // filled; a value that is present but blank still counts as filled here.
                if (patientAddress[ColumnStringDeclarations.ADDR1] != null
                    || patientAddress[ColumnStringDeclarations.ADDR2] != null
                    || patientAddress[ColumnStringDeclarations.ZIP] != null
                    || patientAddress[ColumnStringDeclarations.CITY] != null
                    || patientAddress[ColumnStringDeclarations.STATE] != null
                    || patientAddress[ColumnStringDeclarations.PHONE] != null
                    || patientAddress[ColumnStringDeclarations.COUNTY] != null
                    || patientAddress[ColumnStringDeclarations.NAME] != null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Writes into a cached chart table column. With overwrite false an existing value wins: a
        /// column holding "ABC" keeps it, while an empty one takes the new value.
        /// </summary>
        private void UpdateTableColumn(string tableName, string tableColumnName, object value, bool overwrite = false)
        {
            if (overwrite || string.IsNullOrEmpty(Tables[tableName][tableColumnName].ToSafeString()))
            {
                Tables[tableName][tableColumnName] = value;
            }
        }

        /// <summary>
        /// Same blank-only rule as the table-name overload, applied to a row loaded from
        /// ChartService that the caller saves afterwards.
        /// </summary>
        private void UpdateTableColumn(TableRow row, string tableColumnName, object value, bool overwrite = false)
        {
            if (overwrite || string.IsNullOrEmpty(row[tableColumnName].ToSafeString()))
            {
                row[tableColumnName] = value;
            }
        }

        /// <summary>
        /// Timestamp variant with no overwrite option: it never replaces an existing value.
        /// </summary>
        private void UpdateTableColumn(string tableName, string columnName, DateTime? datetime)
        {
            if (string.IsNullOrEmpty(Tables[tableName][columnName].ToSafeString()))
            {
                // The year test screens out placeholder values such as default DateTime, whose
                // year is 1; a year-1900 value is dropped and a year-1901 value is written.
                if (datetime != null && datetime.Value.Year > 1900)
                {
                    Tables[tableName][columnName] = datetime;
                }
            }
        }

        /// <summary>
        /// Row-based twin of the timestamp overload, with the same blank-only and year-over-1900
        /// rules.
        /// </summary>
        private void UpdateTableColumn(TableRow row, string tableColumnName, DateTime? datetime)
        {
            if (string.IsNullOrEmpty(row[tableColumnName].ToSafeString()) && datetime != null)
            {
                if (datetime.Value.Year > 1900)
                {
                    row[tableColumnName] = datetime;
                }
            }
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the incoming table lacks the column, so
        /// partial rows are safe to pass to UpdateCADChart.
        /// </summary>
        private string GetColumnValue(DataRow dr, string columnName)
        {
            if (dr.Table.Columns.Contains(columnName))
            {
                // The cell goes through ToSafeString, so callers get text even for non-text source
                // columns.
                return dr[columnName].ToSafeString();
            }
            return string.Empty;
        }

        /// <summary>
        /// A value longer than 18 characters that ends in a "+hh:mm" or "-hh:mm" offset loses
        /// that offset before parsing. For example, a 25-character timestamp is cut to 19
        /// characters. Parsing uses the current culture, and an empty or unparseable value gives
        /// null.
        /// </summary>
        private DateTime? ValidateDataTime(string inputDateTime)
        {
            // Length over 18 keeps the Length-6 index in range, and both the sign and the colon
            // must sit at their offset positions before anything is cut.
            if (!string.IsNullOrEmpty(inputDateTime) && inputDateTime.Length > 18
                && (inputDateTime[inputDateTime.Length - 6] == '+' || inputDateTime[inputDateTime.Length - 6] == '-')
                && inputDateTime[inputDateTime.Length - 3] == ':')
            {
                // Cutting the offset keeps the clock time as written instead of converting it to
                // local time during parsing.
                inputDateTime = inputDateTime.Remove(inputDateTime.Length - 6);
            }

            DateTime dateTime;
            // TryParse uses the current culture, so the accepted formats depend on the machine's
            // regional settings.
            if (DateTime.TryParse(inputDateTime, out dateTime))
            {
                return dateTime;
            }

            // Null makes the timestamp overloads of UpdateTableColumn skip the column.
            return null;
        }

        /// <summary>
        /// Returns the raw cell so that typed values reach the chart, with null for a missing
        /// column instead of the empty string GetColumnValue returns.
        /// </summary>
        private object GetColumnValueAsObject(DataRow dr, string columnName)
        {
            if (dr.Table.Columns.Contains(columnName))
            {
                // Only the birth-date column is parsed; the name check ignores case.
                if (columnName.Equals("PT_DOB", StringComparison.InvariantCultureIgnoreCase))
                {
                    DateTime dt;
                    // A parseable birth date is returned as a DateTime so the patient row stores a
                    // date rather than text.
                    if (DateTime.TryParse(dr[columnName].ToSafeString(), out dt))
                    {
                        return dt;
                    }
                    // An unparseable birth date is passed through unchanged rather than dropped.
                    return dr[columnName];
                }
                else
                {
                    return dr[columnName];
                }
            }
            // Null from a missing column still reaches UpdateTableColumn, which stores it only if
            // the target is blank.
            return null;
        }

        /// <summary>
        /// Runs only for the UpdateChartTitle message and when a view model exists; any other
        /// object is ignored.
        /// </summary>
        private void UpdateChartTitle(object obj)
        {
            if (ViewModel != null && obj.ToSafeString().Equals(StringDeclarations.UpdateChartTitle, StringComparison.InvariantCultureIgnoreCase))
            {
                // PR_MAIN is re-read from the service because the patient link may have changed
                // outside the cached tables.
                var patientRecord = ChartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID } });
                // The new PTID is set in ChartDetails before the patient lookup below, which
                // depends on it, and is mirrored into the cached PR_MAIN table.
                ChartDetails.PTID = patientRecord[ColumnStringDeclarations.PTID].GetDecimal();
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = patientRecord[ColumnStringDeclarations.PTID];
                // The title is built from the fetched patient details and pushed to both
                // ChartDetails and the view model so the two stay the same.
                var patientInformation = ChartService.GetEditablePatientDetails(ChartDetails.PTID);
                ChartDetails.ChartTitle = GetChartTitle(patientInformation);
                ViewModel.DisplayTitle = ChartDetails.ChartTitle;
                // Refreshes the collection of open chart windows so the new title shows there too.
                GetAllOpenChartDetails(StringDeclarations.UpdateChartWindowCollection);
                // Copies the fetched patient details into the cached PT_MAIN table so later edits
                // start from current values.
                ChartControllerHelper.UpdateTableRow(patientInformation, Tables[TableStringDeclarations.PT_MAIN]);
                // Visibility is recomputed last, after PT_MAIN and the title reflect the new
                // patient.
                SetPageVisibility();
            }
        }

        /// <summary>
        /// Saves a relationship as two PT_RELATIVES rows, one from each patient's side, when a
        /// relationship id is set; zero or negative ids do nothing.
        /// </summary>
        private void FillRelativeInformation()
        {
            if (ChartDetails.RelationshipId > 0)
            {
                // The relationship definition row supplies the reversed type used for the first
                // direction.
                var relationshipDetailsRow = ChartService.GetTableRow(TableStringDeclarations.TB_PT_RELATIVES, new Dictionary<string, object> { { "ID", ChartDetails.RelationshipId } });
                // One blank row is reused for both saves, so its fields must be reset between
                // them.
                var relationshipRow = ChartService.GetBlankTableRow(TableStringDeclarations.PT_RELATIVES, null);
                relationshipRow[ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID];
                relationshipRow[ColumnStringDeclarations.RELATED_PTID] = ChartDetails.RelatedPatientPTID;
                // The current patient's row gets the reversed type: if the relationship id denotes
                // type A and its REVERSED column holds type B, the current patient's link is B.
                relationshipRow[ColumnStringDeclarations.RELATED_TYPE] = relationshipDetailsRow[ColumnStringDeclarations.REVERSED];
                // First save: current patient to related patient.
                ChartService.SaveTableRow(relationshipRow, TableStringDeclarations.PT_RELATIVES, ColumnStringDeclarations.SQL_PT_RELATIVES_ID, ColumnStringDeclarations.SQL_PT_RELATIVES_ID);

                // The SQL id is cleared before reuse so the second save does not carry the first
                // row's key.
                relationshipRow[ColumnStringDeclarations.SQL_PT_RELATIVES_ID] = null;
                // Patient ids are swapped so the second row points from the related patient back
                // to the current one.
                relationshipRow[ColumnStringDeclarations.PTID] = ChartDetails.RelatedPatientPTID;
                relationshipRow[ColumnStringDeclarations.RELATED_PTID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID];
                // The second direction uses the relationship id itself, the counterpart of the
                // reversed type saved above.
                relationshipRow[ColumnStringDeclarations.RELATED_TYPE] = ChartDetails.RelationshipId;
                // Second save: related patient to current patient, keyed on the same SQL id
                // column.
                ChartService.SaveTableRow(relationshipRow, TableStringDeclarations.PT_RELATIVES, ColumnStringDeclarations.SQL_PT_RELATIVES_ID, ColumnStringDeclarations.SQL_PT_RELATIVES_ID);
            }
        }
        #endregion
        #endregion
    }
}
