/*
 * Supplies the database's table descriptions as an array of TableMetadata.
 */
using telviRo.Framework.Data.Metadata;

namespace telviRo.Framework.Data.SqlCE
{
    public interface IMetadataProvider
    {
        TableMetadata[] GetAllTables();
    }
}
