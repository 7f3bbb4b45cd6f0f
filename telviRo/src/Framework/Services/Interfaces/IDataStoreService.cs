namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Provides methods to manage data store.
    /// </summary>
    public interface IDataStoreService
    {
        /// <summary>
        /// Returns where the data store exists or not.
        /// </summary>
        /// <returns>True if the data store exists. Otherwise, false.</returns>
        bool DataStoreExists();

        /// <summary>
        /// Destroys the current data store and all objects contained in the data store.
        /// </summary>
        /// <returns>True if the data store is destroyed. Otherwise, false</returns>
        bool DestroyDataStore();

        /// <summary>
        /// Creates a data store if one does not already exist.
        /// </summary>
        /// <returns>True if the data store is created. Otherwise, false</returns>
        bool CreateDataStore();

        /// <summary>
        /// Compresses the current data store.
        /// </summary>
        void ShrinkDataStore();
    }
}
