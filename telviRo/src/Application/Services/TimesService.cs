/*
 * Reads one row by caller-supplied criteria and inserts or updates a row, both through
 * DataContext.Current, and holds no state of its own.
 */
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using System.Collections.Generic;

namespace telviRo.Application.Services
{
	public class TimesService : ITimesService
	{
		public TimesService()
		{
		}
		/// <summary>
		/// Empty criteria selects the table's first row; if nothing is found, an empty row of the
		/// table's columns is returned instead of null.
		/// </summary>
		public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
		{
			TableRow row = null;
			if (criteria.Keys.Count > 0)
			{
				row = DataContext.Current.Query(tableName)
									.SelectAllColumns()
									.Where(criteria)
									.AsRows().FirstOrDefault();
			}
			else
			{
				row = DataContext.Current.Query(tableName)
									.SelectAllColumns()
									.AsRows().FirstOrDefault();
			}
			return row != null ? row : DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
		}

		/// <summary>
		/// The criteria column is uppercased for lookup. Only a null key leads to an insert; unlike
		/// SceneService.SaveMainDetails, an empty string counts as an existing key and leads to an
		/// update. Returns true when at least one row was affected.
		/// </summary>
		public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
		{
			var count = 0;
			if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
			{
				if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
					count = DataContext.Current.Query(tableName).Insert(patientDetails).AsNonQuery();
				else
					count = DataContext.Current.Query(tableName).Insert(patientDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
			}
			else
				count = DataContext.Current.Query(tableName).Update(patientDetails)
					.Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), patientDetails.Value(criteriaColumn.ToUpper()) } })
					.AsNonQuery();
			return count > 0;
		}
	}
}
