/*
 * Reads and writes notepad rows, their background images and single rows of any table through
 * DataContext.Current. Reads fall back to a blank row when nothing matches. SaveNotepad chooses
 * between insert and update by whether PR_INKNOTES already holds the PRID, and SaveTableRow by
 * whether the key column is null.
 */
using telviRo.Data.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telviRo.Application.Services.Interfaces
{
    public class NotepadService : INotepadService
    {
        /// <summary>
        /// A null PRID skips the lookup, and a missing match is replaced by an empty PR_INKNOTES
        /// row, so the result is never null.
        /// </summary>
        public TableRow GetEditableNotepad(decimal? pridObject)
        {
            TableRow notepadTableRow = null;
            if (pridObject != null)
            {
                notepadTableRow = DataContext.Current.Query("PR_INKNOTES").SelectAllColumns().Where(new { PRID = pridObject.Value }).AsRows().FirstOrDefault();
            }
            notepadTableRow = notepadTableRow != null ? notepadTableRow : DataContext.Current.Query("PR_INKNOTES").SelectAllColumns().EmptyRow();

            return notepadTableRow;
        }

        public bool SaveNotepad(TableRow row, string tableName, string criteriaColumn)
        {

            int shiftsAffected;
            decimal prid;
   
            // The existence check always looks in PR_INKNOTES by PRID, whatever tableName is,
            // while the write goes to tableName keyed on criteriaColumn.
            prid = Convert.ToDecimal(row[ColumnStringDeclarations.PRID]);
            var shiftslogRow = DataContext.Current.Query("PR_INKNOTES").SelectAllColumns().Where(new { PRID = prid }).AsRows().FirstOrDefault();

            if (shiftslogRow == null)
            {
                shiftsAffected = DataContext.Current.Query(tableName).Insert(row).AsNonQuery();
            }
            else
            {
                shiftsAffected = DataContext.Current.Query(tableName).Update(row).Where(new Dictionary<string, object> { { criteriaColumn, row[criteriaColumn] } }).AsNonQuery( );
            }

            return shiftsAffected > 0;
        }


        /// <summary>
        /// Returns null for an id of zero or below, or when no row has that IMAGE_ID; otherwise
        /// returns the IMAGE column cast to a byte array.
        /// </summary>
        public byte[] GetBackgroundImageBytes(int imageId)
        {
            byte[] imageBytes = null;
            TableRow row = null;
            if (imageId > 0)
            {
                row = DataContext.Current.Query("TB_PRINK_NOTES_BACKGROUND").
                    SelectAllColumns().Where(new { IMAGE_ID = imageId }).AsRows().FirstOrDefault();

            }
            if (row != null)
            {
                imageBytes = (byte[])row["IMAGE"];
            }

            return imageBytes;
        }
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row = null;
            // With no criteria, the first row of the table in query order is taken.
            if (criteria.Keys.Count > 0)
                row = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault();
            else
                row = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
            if (row != null)
                return row;
            return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }


        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int shiftsAffected;
            // The key name is upper-cased for both the check and the update filter, so "prid"
            // reads "PRID". A null key means insert, passing columnToBeUpdatedWithIdentity to
            // AsNonQuery when one is named.
            if (tableRow.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    shiftsAffected = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
                }
                else
                {
                    shiftsAffected = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
                }


            }
            else
            {
                shiftsAffected = DataContext.Current.Query(tableName).Update(tableRow).Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), tableRow.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
            }

            return shiftsAffected > 0;
        }
    }
}
