/*
 * Supports toolbox screens by reading and saving patient and record rows through
 * DataContext.Current, and by passing Broselow, report and connection calls to the injected
 * toolbox gateway. The single-row patient getters fall back to an empty row, and GetDataTable
 * always returns at least one row, so callers can bind to them without null checks. Before a save,
 * rows for the neonatal APGAR table get their combined APGAR value rebuilt from the five score
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
	internal class ToolboxService : IToolboxService
	{

		private readonly IToolboxGateway toolboxGateway;

		public ToolboxService(IToolboxGateway toolboxGateway)
		{
			this.toolboxGateway = toolboxGateway;
		}

		/// <summary>
		/// The row is looked up by PTID; for a null id or no match, an empty PT_MAIN row is
		/// returned.
		/// </summary>
		public TableRow GetPatientDetails(decimal? ptid)
		{
			TableRow row = null;
			if (ptid != null)
			{
				row = DataContext.Current.Query(TableStringDeclarations.PT_MAIN)
					.SelectAllColumns()
					.Where(new { PTID = ptid.Value })
					.AsRows().FirstOrDefault();
			}
			return row == null ? DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().EmptyRow() : row;
		}

		/// <summary>
		/// ToList enumerates the gateway result immediately rather than when the caller iterates.
		/// </summary>
		public IEnumerable<BroselowToolModel> GetAllProcedureSectionData(decimal colorId)
		{
			return toolboxGateway.GetAllProcedureSectionData(colorId).ToList();
		}

		/// <summary>
		/// When the query finds nothing, one blank row from data.NewRow() is added, so the table
		/// returned always has at least one row to edit.
		/// </summary>
		public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
		{
			DataTable data;
			if (criteria.Keys.Count > 0)
			{
				data = DataContext.Current.Query(tableName)
									.SelectAllColumns()
									.Where(criteria)
									.AsTable();
			}
			else
			{
				data = DataContext.Current.Query(tableName)
									.SelectAllColumns()
									.AsTable();
			}

			if (data.Rows.Count > 0)
				return data;

			var row = data.NewRow();
			data.Rows.Add(row);
			return data;
		}


		public BroselowColorModel GetBroselowColorModel(decimal height, decimal weight)
		{
			return toolboxGateway.GetBroselowColorModel(height, weight);
		}


		public IEnumerable<ReportData> GetReportData()
		{
			return toolboxGateway.GetReportData().ToList();
		}

		/// <summary>
		/// Finds the TB_TB row whose ABBR equals lookupTable; unlike the editable getters, this
		/// returns null when nothing matches.
		/// </summary>
		public TableRow GetReportFieldsForSType(string lookupTable)
		{
			var data = DataContext.Current.Query(TableStringDeclarations.TB_TB).SelectAllColumns().Where(new Dictionary<string, object> { { "ABBR", lookupTable } }).AsRows().FirstOrDefault();

			return data;
		}

		/// <summary>
		/// Returns the first row where field equals value, or null when none does.
		/// </summary>
		public TableRow GetReportValueForSType(string tableName, string field, string value)
		{
			var data = DataContext.Current.Query(tableName).SelectAllColumns().Where(new Dictionary<string, object> { { field, value } }).AsRows().FirstOrDefault();
			return data;
		}

		public ReportData GetReportValue(string tableName, string whereField, string nameField, string value)
		{
			return toolboxGateway.GetReportValue(tableName, whereField, nameField, value);
		}

		public ReportData GetReportValue(string tableName, string value)
		{
			return toolboxGateway.GetReportValue(tableName, value);
		}

		public bool GetReportValueForTypeCWithCustomWhere(string tableName, string whereColumn, string value, string customWhere, string fieldValue)
		{
			return toolboxGateway.GetReportValueForTypeCWithCustomWhere(tableName, whereColumn, value, customWhere, fieldValue);
		}

		/// <summary>
		/// SetApgarValue runs first, so the combined APGAR value is saved whether the row is
		/// inserted or updated.
		/// </summary>
		public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
		{
			SetApgarValue(ref patientDetails, tableName);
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

		/// <summary>
		/// Only for the neonatal APGAR table, the five scores are joined in a fixed order: pulse,
		/// respiration, activity, irritability and appearance. For example, scores 2, 1, 2, 1 and 0
		/// give "2,1,2,1,0"; a null score becomes an empty string between the commas.
		/// </summary>
		private static void SetApgarValue(ref TableRow row, string tableName)
		{
			if (tableName.ToUpper() == TableStringDeclarations.PT_NEO_APGAR)
			{
				row["APGAR"] = Convert.ToString(row[ColumnStringDeclarations.PULSE]) + "," + Convert.ToString(row[ColumnStringDeclarations.RESPIRATION]) + ","
							+ Convert.ToString(row[ColumnStringDeclarations.ACTIVITY]) + "," + Convert.ToString(row[ColumnStringDeclarations.IRRITABILITY]) + ","
							+ Convert.ToString(row[ColumnStringDeclarations.APPEARANCE]);
	}
		}

		 /// <summary>
		 /// The patientId argument is matched against the prid column of pr_main; a null id or no
		 /// match gives an empty pr_main row.
		 /// </summary>
		 public TableRow GetEditablePatientDetailsPRMain(decimal? patientId)
		{
			TableRow row = null;
			if (patientId != null)
			{
				row = DataContext.Current.Query("pr_main")
					.SelectAllColumns()
					.Where(new { prid = patientId.Value })
					.AsRows().FirstOrDefault();
			}
			return row == null ? DataContext.Current.Query("pr_main").SelectAllColumns().EmptyRow() : row;
		}

		public void CloseDatabaseConnection()
		{
			toolboxGateway.CloseDatabaseConnection();
		}

		public string GetMedicalReportXslData()
		{
			return toolboxGateway.GetMedicalReportXslData();
		}
	}
}
