using System.Collections.ObjectModel;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the chart defaults (CB) panel of a chart page: the default values set for the page, the page they come from, and the arrow image of the current mode.
    /// </summary>
    public class CBDefaultViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<CBDefault> listBoxUp;
        private string textUp;
        private string cbearroeimagepath;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the defaults of the page.
        /// </summary>
        public ObservableCollection<CBDefault> ListBoxUp
        {
            get { return this.listBoxUp; }
            set
            {
                this.listBoxUp = value;
                this.RaisePropertyChanged("ListBoxUp");
            }
        }

        /// <summary>
        /// Gets or sets the name of the page the defaults come from.
        /// </summary>
        public string TextUp
        {
            get { return this.textUp; }
            set
            {
                this.textUp = value;
                this.RaisePropertyChanged("TextUp");
            }
        }

        /// <summary>
        /// Gets or sets the path of the arrow image (day or night mode).
        /// </summary>
        public string CBEArroeImagePath
        {
            get { return this.cbearroeimagepath; }
            set
            {
                this.cbearroeimagepath = value;
                this.RaisePropertyChanged("CBEArroeImagePath");
            }
        }
        #endregion
    }
}
