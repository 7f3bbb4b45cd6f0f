/*
 * Declares notepad operations: load an editable TableRow by a nullable id, look one up by table
 * name and a criteria dictionary, save rows back against a named criteria column, and return image
 * content as a byte array for an int id.
 */
using telviRo.Data.Repositories;
namespace telviRo.Application.Services.Interfaces
{
   
    public interface INotepadService
    {
        TableRow GetEditableNotepad(decimal? pridObject);
        bool SaveNotepad(TableRow row, string tableName, string criteriaColumn);
        byte[] GetBackgroundImageBytes(int imageId);


        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);

        /// <summary>
        /// Extends SaveNotepad with columnToBeUpdatedWithIdentity, the name of a further column to
        /// pass to the save.
        /// </summary>
        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);
    }
}
