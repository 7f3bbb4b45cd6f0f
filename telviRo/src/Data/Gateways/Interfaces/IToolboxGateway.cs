using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for the Broselow tool and the report tab.
    /// </summary>
    public interface IToolboxGateway
    {     
        //get all procedure section data
        BroselowToolModel[] GetAllProcedureSectionData(decimal colorId);

        //Gets the broselow color model
        BroselowColorModel GetBroselowColorModel(decimal height, decimal weight);

        //Gets the report data
        ReportData[] GetReportData();

        //For Report Tab
        ReportData GetReportValue(string tableName, string whereField, string nameField, string value);

        //For Report Tab
        ReportData GetReportValue(string tableName, string value);


        /// <summary>
        /// The custom where clause is passed through as text.
        /// </summary>
        bool GetReportValueForTypeCWithCustomWhere(string tableName, string whereColumn, string value, string customWhere, string fieldValue);

        /// <summary>
        /// Closes the connection used by the toolbox queries.
        /// </summary>
        void CloseDatabaseConnection();

        //for getting the data from Xsl
        string GetMedicalReportXslData();
    }
}
