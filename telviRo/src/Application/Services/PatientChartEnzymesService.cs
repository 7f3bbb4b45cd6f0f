/*
 * Reads single rows for the enzymes chart straight from DataContext.Current, with no injected
 * dependencies. Both methods return the first matching row, or an empty row of the table's columns
 * when nothing matches, so callers are not handed null.
 */
using System.Collections.Generic;
using System.Linq;

using telviRo.Application.Services.Interfaces;


namespace telviRo.Application.Services
{
    public class PatientChartEnzymesService : IPatientChartsEnzymesService
    {
        public Data.Repositories.TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            Data.Repositories.TableRow row;
            // Empty criteria fall back to the first row of the table; a null dictionary throws on
            // Keys.
            if (criteria.Keys.Count > 0)
            {
                row = Data.Repositories.DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .Where(criteria)
                        .AsRows().FirstOrDefault();
            }
            else
            {
                row = Data.Repositories.DataContext.Current.Query(tableName)
                         .SelectAllColumns()
                         .AsRows().FirstOrDefault();
            }
            if (row != null)
                return row;
            return Data.Repositories.DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .EmptyRow();
        }
        public Data.Repositories.TableRow GetLabsData(decimal prid)
        {
            Data.Repositories.TableRow row = null;
            // Filters PR_LABS through the Where overload that takes a single value, the prid,
            // instead of a criteria dictionary.
            row = Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                        .SelectAllColumns()
                        .Where(prid)
                        .AsRows().FirstOrDefault();

            if (row != null)
                return row;
            return Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                        .SelectAllColumns()
                        .EmptyRow();
        }
    }
}
