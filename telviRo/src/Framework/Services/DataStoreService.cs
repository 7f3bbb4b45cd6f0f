using telviRo.Framework.Services.Interfaces;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Framework.Services
{
    /// <summary>
    /// Datastore Service 
    /// </summary>
    internal class DataStoreService : IDataStoreService
    {
        /// <summary>
        /// What each operation does depends entirely on the IDatabase passed to the constructor.
        /// </summary>
        IDatabase database;
        /// <summary>
        /// Initializes an instance of the DataStore Service class.
        /// </summary>
        /// <param name="database">Database managed by the service.</param>
        public DataStoreService(IDatabase database)
        {
            this.database = database;
        }
        /// <summary>
        /// This methods can check the database existence.
        /// </summary>
        /// <returns>True, if database exists . Else returns false</returns>
        public bool DataStoreExists()
        {
            return database.Exists();
        }
        /// <summary>
        ///This methods can destroy the database.
        ///</summary>
        /// <returns>The result of dropping the database.</returns>
        public bool DestroyDataStore()
        {
            // Passes on the result of Drop unchanged.
            return database.Drop();
        }
        /// <summary>
        ///This methods can create the Database instance
        /// </summary>

        public  bool CreateDataStore()
        {
            // Create reports no result. This returns true whenever Create does not throw, and any
            // exception reaches the caller.
            database.Create();
            return true;
        }
        /// <summary>
        ///This methods can shrink the Database instance
        ///</summary>
        
        public void ShrinkDataStore()
        {
            // Delegates to the database's Shrink and returns nothing, so a failure shows up only
            // as an exception.
            database.Shrink();
        }
    }
}
