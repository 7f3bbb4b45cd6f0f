using telviRo.Framework.Dynamic.Views;

namespace telviRo.Framework.Dynamic
{
    /// <summary>
    /// A check box of a dynamic chart page.
    /// </summary>
    public class DynamicCheckBox : BaseDynamicControl
    {
        #region Constructor
        public DynamicCheckBox(DynamicControlData d)
            : base(d)
        {
        }
        #endregion
    }
}
