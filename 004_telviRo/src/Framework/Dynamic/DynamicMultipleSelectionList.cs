using telviRo.Framework.Dynamic.Views;

namespace telviRo.Framework.Dynamic
{
    /// <summary>
    /// A multiple selection list of a dynamic chart page.
    /// </summary>
    public class DynamicMultipleSelectionList : BaseDynamicControl
    {
        #region Constructor
        public DynamicMultipleSelectionList(DynamicControlData d)
            : base(d)
        {
            this.SelectScriptAddon = string.Empty;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Query that adds to the list's choices; empty when the list has none.
        /// </summary>
        public string SelectScriptAddon { get; set; }
        #endregion
    }
}
