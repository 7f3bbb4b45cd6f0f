namespace telviRo.Application.ViewModels
{ 
    using System.Windows.Input;
    using telviRo.Application.Views.Interfaces;

    /// <summary>
    /// Follow up comment ViewModel
    /// </summary>
    public class FollowupCommentViewModel : BaseViewModel<IFollowupCommentView>
    {
        #region instance variables
        ICommand saveCommand;
        ICommand cancelCommand;
        ICommand closeCommand;
        bool isCancelVisible;
        bool isSaveVisible;
        bool isKeyPadVisible;
        bool isCloseVisible;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the FollowupCommentViewModel class
        /// </summary>
        /// <param name="view">IFollowupCommentView</param>
        public FollowupCommentViewModel(IFollowupCommentView view) : base(view)
        {
        }
        #endregion

        /// <summary>
        /// Gets or sets the save command value
        /// </summary>
        /// <value>SaveCommand</value>
        public ICommand SaveCommand
        {
            // Commands raise no change notice, so they must be set before the view binds to them.
            get { return saveCommand; }
            set { this.saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command
        /// </summary>
        /// <value>Cancel Command</value>
        public ICommand CancelCommand
        {
            get { return cancelCommand; }
            set { this.cancelCommand = value; }
        }

        /// <summary>
        /// Like the other commands, setting this later does not update an existing binding.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return closeCommand; }
            set { this.closeCommand = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command visible value
        /// </summary>
        /// <value>Cancel Command Visible</value>
        public bool IsCancelVisible
        {
            get { return isCancelVisible; }
            set { this.isCancelVisible = value; this.RaisePropertyChanged("IsCancelVisible"); }
        }

        /// <summary>
        /// Gets or sets the Save Command Visible
        /// </summary>
        /// <returns>Save Command Visible</returns>
        public bool IsSaveVisible
        {
            get { return isSaveVisible; }
            set { this.isSaveVisible = value; this.RaisePropertyChanged("IsSaveVisible"); }
        }

        /// <summary>
        /// Gets or sets the keypad visible 
        /// </summary>
        /// <value>Keypad Visible</value>
        public bool IsKeyPadVisible
        {
            get { return isKeyPadVisible; }
            set { this.isKeyPadVisible = value; this.RaisePropertyChanged("IsKeyPadVisible"); }
        }

        /// <summary>
        /// Gets or sets the close Command Visible 
        /// </summary>
        /// <value>Close Command Visible</value>
        public bool IsCloseVisible
        {
            get { return isCloseVisible; }
            set { this.isCloseVisible = value; this.RaisePropertyChanged("IsCloseVisible"); }
        }

    }
}
