/*
 * Describes one Broselow colour zone by id, name and image bytes. Each setter stores and raises
 * RaisePropertyChanged by literal name.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A colour zone of the Broselow tape.
    /// </summary>
    public class BroselowColorModel : Model
    {
        #region Fields

        private decimal id;
        private string name;
        /// <summary>
        /// The getter hands out the stored array itself, so changing its bytes in place alters this
        /// model without calling the setter or raising any change.
        /// </summary>
        private byte[] colorImage;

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

        public byte[] ColorImage
        {
            get
            {
                return this.colorImage;
            }
            set
            {
                this.colorImage = value;
                this.RaisePropertyChanged("ColorImage");
            }
        }

        #endregion
    }
}
