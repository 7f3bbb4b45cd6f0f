/*
 * Declares two TableRow reads: one by table name and criteria dictionary, and labs data by a
 * decimal prid.
 */
using System.Collections.Generic;
using telviRo.Domain;
using telviRo.Data.Repositories;
namespace telviRo.Application.Services.Interfaces
{
    public interface IPatientChartsEnzymesService
    {

        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);
        TableRow GetLabsData(decimal prid);
    }
}
