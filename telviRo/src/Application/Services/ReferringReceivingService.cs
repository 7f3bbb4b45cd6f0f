/*
 * Reads and writes single rows and row sets through the shared DataContext.Current query builder,
 * and passes one lookup through to the injected gateway. GetTableRow and SaveTableRow work on any
 * table the caller names, while three groups of methods handle the response-mode, transport-mode
 * and destination-basis tables, each keyed by PRID. The "editable" getters never return null: when
 * no PRID is given or nothing matches, they return an empty row shaped by the table's columns,
 * which a caller can fill in and save. The plain getters return every matching row as a DataTable.
 */
using System.Collections.Generic;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.Data;

namespace telviRo.Application.Services
{
	internal class ReferringReceivingService : IReferringReceivingService
	{
		private readonly IReferringReceivingGateway referringReceivingGateway;

		public ReferringReceivingService(IReferringReceivingGateway referringReceivingGateway)
		{
			this.referringReceivingGateway = referringReceivingGateway;
		}

		/// <summary>
		/// Returns the first row matching all criteria entries, or the table's first row when
		/// criteria is empty; criteria itself must not be null. On no match it returns an empty row
		/// of the table's columns rather than null.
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
		/// The criteria column name is uppercased before lookup, so "prid" reads the "PRID" value.
		/// A null value means the row is new and is inserted; otherwise the table is updated where
		/// that column equals the row's current value. Returns true only when at least one row was
		/// affected.
		/// </summary>
		public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
		{
			var count = 0;
			if ((tableRow.Value(criteriaColumn.ToUpper()) == null))
			{
				// With no identity column name the plain AsNonQuery runs; otherwise the name is
				// handed to the AsNonQuery overload that takes it.
				if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
					count = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
				else
					count = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
			}
			else
				count = DataContext.Current.Query(tableName).Update(tableRow)
				          	.Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), tableRow.Value(criteriaColumn.ToUpper()) } })
				          	.AsNonQuery();
			return count > 0;
		}

		public IEnumerable<LookupValue> GetLookupForMcd(string state, decimal county)
		{
			return referringReceivingGateway.GetLookupForMcd(state, county);
		}

		/// <summary>
		/// Insert and delete pass the row unchanged to the query builder and report success as one
		/// or more affected rows.
		/// </summary>
		public bool InsertRefModeDescriptor(TableRow row)
		{
			return DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR).Insert(row).AsNonQuery() > 0;
		}

		public bool DeleteRefModeDescriptor(TableRow row)
		{
			return DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR).Delete(row).AsNonQuery() > 0;
		}

		public telviRo.Data.Repositories.TableRow GetEditableRefModeDescriptors(decimal? prid)
		{
			telviRo.Data.Repositories.TableRow row = null;
			if (prid != null)
			{
				row = DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR)
								.SelectAllColumns()
								.Where(new { PRID = prid.Value })
								.AsRows().FirstOrDefault();
			}
			return row == null ? DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR).SelectAllColumns().EmptyRow() : row;
		}

		/// <summary>
		/// Unlike GetEditableRefModeDescriptors, this reads prid.Value with no null check, so a
		/// null prid throws InvalidOperationException; a PRID with no rows gives an empty table.
		/// </summary>
		public DataTable GetRefModeDescriptors(decimal? prid)
		{
			var row = DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR)
			                             .SelectAllColumns()
										 .Where(new { PRID = prid.Value }).AsTable();
			return row;
		}

		 /// <summary>
		 /// Same pattern as the response-mode getter, applied to the transport-mode table: first
		 /// row for the PRID, or an empty row for a null PRID or no match.
		 /// </summary>
		 public telviRo.Data.Repositories.TableRow GetEditableTransportModeDescriptors(decimal? prid)
        {
            telviRo.Data.Repositories.TableRow row = null;
            if (prid != null)
            {
                row = DataContext.Current.Query(TableStringDeclarations.PR_TRANSPORTMODE_DESCR)
                                .SelectAllColumns()
                                .Where(new { PRID = prid.Value })
                                .AsRows().FirstOrDefault();
            }
            return row == null ? DataContext.Current.Query(TableStringDeclarations.PR_TRANSPORTMODE_DESCR).SelectAllColumns().EmptyRow() : row;
        }

        /// <summary>
        /// prid must be non-null here as well; every matching transport-mode row is returned.
        /// </summary>
        public DataTable GetTransportModeDescriptors(decimal? prid)
		{
			var row = DataContext.Current.Query(TableStringDeclarations.PR_TRANSPORTMODE_DESCR)
			                             .SelectAllColumns()
										 .Where(new { PRID = prid.Value }).AsTable();
			return row;
		}

		public bool InsertTransportModeDescriptor(TableRow row)
		{
			return DataContext.Current.Query(TableStringDeclarations.PR_TRANSPORTMODE_DESCR).Insert(row).AsNonQuery() > 0;
		}

		public bool DeleteTransportModeDescriptor(TableRow row)
		{
			return DataContext.Current.Query(TableStringDeclarations.PR_TRANSPORTMODE_DESCR).Delete(row).AsNonQuery() > 0;
		}


		/// <summary>
		/// The destination-basis methods follow the same PRID-keyed pattern, and
		/// GetDestinationBasis likewise needs a non-null prid.
		/// </summary>
		public telviRo.Data.Repositories.TableRow GetEditableDestinationBasis(decimal? prid)
		{
			 telviRo.Data.Repositories.TableRow row = null;
			if (prid != null)
			{
				row = DataContext.Current.Query(TableStringDeclarations.PR_DESTINATION_BASIS)
					.SelectAllColumns()
					.Where(new { PRID = prid.Value })
					.AsRows().FirstOrDefault();
			}
			return row == null ? DataContext.Current.Query(TableStringDeclarations.PR_DESTINATION_BASIS).SelectAllColumns().EmptyRow() : row;
		}

		public DataTable GetDestinationBasis(decimal? prid)
		{
			var row = DataContext.Current.Query(TableStringDeclarations.PR_DESTINATION_BASIS)
										 .SelectAllColumns()
										 .Where(new { PRID = prid.Value }).AsTable();
			return row;
		}

		public bool InsertDestinationBasis(TableRow row)
		{
			return DataContext.Current.Query(TableStringDeclarations.PR_DESTINATION_BASIS).Insert(row).AsNonQuery() > 0;
		}

		public bool DeleteDestinationBasis(TableRow row)
		{
			return DataContext.Current.Query(TableStringDeclarations.PR_DESTINATION_BASIS).Delete(row).AsNonQuery() > 0;
		}
	}
}
