namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// A dynamic model with no fixed properties: the Tables, Lookups, Properties and Commands of a
    /// view model, and the column models of a table.
    /// </summary>
    public class DynamicModel : DynamicModelBase
    {
    }
}
