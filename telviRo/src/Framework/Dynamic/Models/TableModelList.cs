namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// The Tables of a view model: one property per table, holding the model of the row's columns.
    /// </summary>
    public class TableModelList : DynamicModel
    {
        /// <summary>
        /// The model of the named table, as GetValue&lt;DynamicModel&gt;(name) reads it; null for a
        /// table not added (yet).
        /// </summary>
        public new DynamicModel this[string name]
        {
            get { return this.GetValue<DynamicModel>(name); }
        }
    }
}
