using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An EKG file attached to a chart.
    /// </summary>
    public class EkgImportAttachment : Model
    {
        #region Fields

        private decimal id;
        private string name;

        #endregion

        #region Properties

        public decimal Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        #endregion
    }
}
