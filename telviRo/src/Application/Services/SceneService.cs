/*
 * Serves scene data two ways: generic row reads and writes go straight through
 * DataContext.Current's query builder, while other-EMS lookups and edits are handed to the
 * injected scene gateway. Single-row getters fall back to an empty row of the table's columns
 * instead of null, so callers can bind it and save it later. InsertRow and DeleteRow take their
 * target table from the row itself. Gateway results for binding are wrapped in a new
 * ObservableCollection on every call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
	internal class SceneService : ISceneService
	{
		private readonly ISceneGateway sceneGateway;

		public SceneService(ISceneGateway sceneGateway)
		{
			this.sceneGateway = sceneGateway;
		}

		/// <summary>
		/// A key that is null, or a string equal to "", marks the row as new and leads to an
		/// insert; any other value updates the row where the uppercased column matches it. A
		/// non-string key never counts as empty, because the "as string" cast yields null and null
		/// is not equal to "".
		/// </summary>
		public bool SaveMainDetails(TableRow mainDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
		{
			var count = 0;
			if (mainDetails.Value(criteriaColumn.ToUpper()) == null || (mainDetails.Value(criteriaColumn.ToUpper().ToString()) as string) == "")
			{
				if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
					count = DataContext.Current.Query(tableName).Insert(mainDetails).AsNonQuery();
				else
					count = DataContext.Current.Query(tableName).Insert(mainDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
			}
			else
				count = DataContext.Current.Query(tableName).Update(mainDetails)
					.Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), mainDetails.Value(criteriaColumn.ToUpper()) } })
					.AsNonQuery();
			return count > 0;
		}

		

		/// <summary>
		/// Empty criteria returns the table's first row; a miss returns an empty row rather than
		/// null.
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
		/// prid must be non-null because .Value is read directly; the result may have no rows.
		/// </summary>
		public DataTable GetOtherAgencies(decimal? prid)
		{
			var row = DataContext.Current.Query(TableStringDeclarations.PR_OTHER_AGENCIES)
			                             .SelectAllColumns()
										 .Where(new { PRID = prid.Value }).AsTable();
			return row;
		}

		public decimal GetMaxOtherEmsEvents(decimal prid)
		{
			return sceneGateway.GetMaxOtherEmsEvents(prid);
		}

		/// <summary>
		/// The row must carry its source table in TableName; true means at least one row was
		/// affected.
		/// </summary>
		public bool DeleteRow(TableRow row)
		{
			return DataContext.Current.Query(row.TableName).Delete(row).AsNonQuery() > 0;
		}

		public bool InsertRow(TableRow row)
		{
			return DataContext.Current.Query(row.TableName).Insert(row).AsNonQuery() > 0;
		}

		

		/// <summary>
		/// For a null prid or no matching row, this returns an empty other-agencies row ready to be
		/// filled in.
		/// </summary>
		public TableRow GetEditableOtherAgenciesDetails(decimal? prid)
		{
			TableRow row = null;
			if (prid != null)
			{
				row = DataContext.Current.Query(TableStringDeclarations.PR_OTHER_AGENCIES)
								.SelectAllColumns()
								.Where(new { PRID = prid.Value })
								.AsRows().FirstOrDefault();
			}
			return row == null ? DataContext.Current.Query(TableStringDeclarations.PR_OTHER_AGENCIES).SelectAllColumns().EmptyRow() : row;
		}

		/// <summary>
		/// Needs a non-null prid, as GetOtherAgencies does.
		/// </summary>
		public DataTable GetDisasters(decimal? prid)
		{
			var row = DataContext.Current.Query(TableStringDeclarations.PR_DISASTER)
							 .SelectAllColumns()
							 .Where(new { PRID = prid.Value }).AsTable();
			return row;
		}

		public TableRow GetEditableDisastersDetails(decimal? prid)
		{
			TableRow row = null;
			if (prid != null)
			{
				row = DataContext.Current.Query(TableStringDeclarations.PR_DISASTER)
				                 .SelectAllColumns()
				                 .Where(new { PRID = prid.Value })
				                 .AsRows().FirstOrDefault();
			}
			return row == null ? DataContext.Current.Query(TableStringDeclarations.PR_DISASTER).SelectAllColumns().EmptyRow() : row;
		} 
		 

		/// <summary>
		/// Every read runs a fresh unfiltered query and returns the table's first row, or an empty
		/// row when the table has none; nothing is cached between reads.
		/// </summary>
		public TableRow DataPoints
		{
			get
			{
				TableRow row = null;
					row = DataContext.Current.Query(TableStringDeclarations.TB_DATAPOINTS)
									.SelectAllColumns()
									.AsRows().FirstOrDefault();
				return row == null ? DataContext.Current.Query(TableStringDeclarations.TB_DATAPOINTS).SelectAllColumns().EmptyRow() : row;
			}
		}

		/// <summary>
		/// Works like DataPoints, but on the services table.
		/// </summary>
		public TableRow Services
		{
			get
			{
				TableRow row = null;
				row = DataContext.Current.Query(TableStringDeclarations.SERVICES)
								.SelectAllColumns()
								.AsRows().FirstOrDefault();

				return row == null ? DataContext.Current.Query(TableStringDeclarations.SERVICES).SelectAllColumns().EmptyRow() : row;
			}
		}



		public IEnumerable<LookupValue> GetLookupForNYcode(decimal prid)
		{
			return sceneGateway.GetLookupForNYcode(prid);
		}

		public IEnumerable<LookupValue> GetLookupForOtherEms()
		{
			return sceneGateway.GetLookupForOtherEms();
		}

		/// <summary>
		/// Each call builds a new ObservableCollection, so a bound view gets a fresh collection
		/// rather than a shared one.
		/// </summary>
		public ObservableCollection<PMHX> GetOtherEmsDetails(decimal? prid)
		{
			return new ObservableCollection<PMHX>(sceneGateway.GetOtherEmsDetails(prid));
		}

		/// <summary>
		/// Although this is a property, every get queries the gateway again and builds a new
		/// collection.
		/// </summary>
		public ObservableCollection<OtherEmsDetail> OtherEmsSearchDetails
		{
			get { return new ObservableCollection<OtherEmsDetail>(sceneGateway.GetOtherEmsSearchDetails().ToList()); }
		}

		public bool InsertOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber, decimal? TypeofService)
		{
			return sceneGateway.InsertOtherEmsDetails(prid, coded, name, UnitId, AgencyNumber, TypeofService);
		}

		/// <summary>
		/// Takes the same arguments as InsertOtherEmsDetails plus sqlId, which is passed last to
		/// the gateway.
		/// </summary>
		public bool UpdateOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber, decimal? TypeofService, decimal sqlId)
		{
			return sceneGateway.UpdateOtherEmsDetails(prid, coded, name, UnitId, AgencyNumber, TypeofService, sqlId);
		}

		public bool DeleteOtherEmsDetails(decimal? prid, decimal? eventId)
		{
			return sceneGateway.DeleteOtherEmsDetails(prid, eventId);
		}

		/// <summary>
		/// These three getters copy the gateway's results for the given prid and eventid into new
		/// collections.
		/// </summary>
		public ObservableCollection<OtherEmsDetail> GetOtherEmsCollectionDetails(decimal? prid, decimal? eventid)
		{
			return new ObservableCollection<OtherEmsDetail>(sceneGateway.GetOtherEmsCollectionDetails(prid, eventid));
		}

		public ObservableCollection<OtherEmsDetail> GetOtherEmsAgenciesDetails(decimal? prid, decimal? eventid)
		{
			return new ObservableCollection<OtherEmsDetail>(sceneGateway.GetOtherEmsAgenciesDetails(prid, eventid));
		}

		public ObservableCollection<OtherEmsDetail> GetEmsNamedetails(decimal? prid, decimal? eventid)
		{
			return new ObservableCollection<OtherEmsDetail>(sceneGateway.GetEmsNamedetails(prid, eventid));
		}
		 
	}
}
