namespace JHVirtualKeyboard
{
    /// <summary>
    /// The state of the VirtualKeyboard: its keys, its layout and its shift, caps lock and numeric
    /// states.
    /// </summary>
    public class KeyboardViewModel
    {
        /// <summary>
        /// One key view model for each button of the VirtualKeyboard's keyboardButtons array.
        /// </summary>
        private const int NumberOfKeys = 47;

        private KeyViewModel[] theKeyViewModels;
        private bool isShiftLock;
        private bool isCapsLock;

        #region Constructor
        public KeyboardViewModel()
        {
            theKeyViewModels = new KeyViewModel[NumberOfKeys];
            for (int i = 0; i < NumberOfKeys; i++)
            {
                theKeyViewModels[i] = new KeyViewModel(this);
            }

            this.TabKey = new KeyViewModel(this);
            this.EnterKey = new KeyViewModel(this);
            this.VkSpace = new KeyViewModel(this);
            this.VkSpace.UnshiftedCodePoint = ' ';
            this.VkSpace.ShiftedCodePoint = ' ';
        }
        #endregion

        #region Properties
        public KeyViewModel[] TheKeyViewModels
        {
            get { return theKeyViewModels; }
        }

        public KeyViewModel TabKey { get; private set; }

        public KeyViewModel EnterKey { get; private set; }

        public KeyViewModel VkSpace { get; private set; }

        public WhichKeyboardLayout SelectedKeyboardLayout { get; set; }

        /// <summary>
        /// True when the keyboard is used for numbers; set through VirtualKeyboard.IsNumeric.
        /// </summary>
        public bool NumericStatus { get; set; }

        /// <summary>
        /// Shift, released by the next key press.
        /// </summary>
        public bool IsShiftLock
        {
            get { return isShiftLock; }
            set { isShiftLock = value; this.UpdateKeys(); }
        }

        public bool IsCapsLock
        {
            get { return isCapsLock; }
            set { isCapsLock = value; this.UpdateKeys(); }
        }
        #endregion

        /// <summary>
        /// Shows the new shift or caps lock state on every key.
        /// </summary>
        private void UpdateKeys()
        {
            foreach (KeyViewModel vm in theKeyViewModels)
            {
                vm.UpdateButton();
            }
        }
    }
}
