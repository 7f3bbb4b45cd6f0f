using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A reference document that can be opened in the document viewer.
    /// </summary>
    public class DocumentViewer : Model
    {
        #region Fields

        private string fileName;

        #endregion

        #region Properties

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        #endregion
    }
}
