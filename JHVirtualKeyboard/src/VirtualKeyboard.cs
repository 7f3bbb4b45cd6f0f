/*
 * Shows an on-screen keyboard window whose buttons send characters, Tab, Enter and Backspace to a
 * control chosen by a target window that implements IVirtualKeyboardInjectable. On load, the key
 * buttons are paired by index with the view model's key models, and all of them share one routed
 * command. That command's handler passes a key model or a string to Inject, which picks a branch
 * by the exact runtime type name of the target's control: TextBox, PasswordBox, or any
 * IInjectableControl. Caps state is copied to and from the target, while shift lasts for one
 * injected key. Prev and Next walk focus through the target, skipping controls that cannot take
 * typing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.ComponentModel;
using System.Windows.Interop;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Configuration;

namespace JHVirtualKeyboard
{
    /// <summary>
    /// Interaction logic for VirtualKeyboard.xaml
    /// </summary>
    public partial class VirtualKeyboard : Window
    {
        /// <summary>
        /// One static command shared by every key button; the button's CommandParameter tells the
        /// handler which key was pressed.
        /// </summary>
        public static RoutedUICommand KeyPressedCommand = new RoutedUICommand();
        // Target is either Owner or a PaymentBWindow. Both classes implement the IVirtualKeyboardInjectable interface.
        public Action<object, TextCompositionEventArgs> TextInputChanged;
        private IVirtualKeyboardInjectable targetWindow = null;
        private KeyboardViewModel domain;
        /// <summary>
        /// Indexed in step with domain.TheKeyViewModels, so position i in this array and in that
        /// array is the same physical key.
        /// </summary>
        private Button[] keyboardButtons;
        /// <summary>
        /// Offset of this window from its owner, recomputed on every move by OnLocationChanged.
        /// </summary>
        private double relativeXDisplacement;
        private double relativeYDisplacement;
        private DispatcherTimer resetTimer;
        /// <summary>
        /// Static, so the value is shared by all keyboard instances rather than held per window.
        /// </summary>
        private static WhichKeyboardLayout lastKeyboardLayoutWasSetTo;
        /// <summary>
        /// Created on the first Backspace into a TextBox or PasswordBox and then reused, so it is
        /// added only to the first such control.
        /// </summary>
        private CommandBinding backspaceCommandBinding;

        /// <summary>
        /// Win32 SendMessage, used by Inject(KeyViewModel) to deliver an Enter key-down straight to
        /// the target window's handle.
        /// </summary>
        [DllImport("user32")]
        private static extern bool SendMessage(IntPtr handle, uint message, int wparam, int lparam);

        #region Properties
        // On construction, a client will have its Target set to itself, but the window will not know this. So the other methods cannot assume that this Target is non-null. 
        // And of course when the Owner is null there will be nothing "to the rear" of this Virtual Keyboard.
        public IVirtualKeyboardInjectable TargetWindow
        {
            get { return targetWindow; }
            set { targetWindow = value; }
        }

        public bool IsNumeric
        {
            get
            {
                return isNumeric;
            }
            set
            {
                isNumeric = value;
                // The view model is told the new numeric state at once. The backing field's
                // initial true is not pushed to the view model until this setter runs.
                domain.NumericStatus = isNumeric;
            }
        }
        private bool isNumeric = true;

        public WhichKeyboardLayout SelectedKeyboardLayout
        {
            // Read from the view model; OnLoaded sets it to English.
            get { return domain.SelectedKeyboardLayout; }
        }

        public static WhichKeyboardLayout LastKeyboardLayoutWasSetTo
        {
            get { return lastKeyboardLayoutWasSetTo; }
            set { lastKeyboardLayoutWasSetTo = value; }
        }
        #endregion
        
        public VirtualKeyboard(double left, double top)
        {
            // The view model is created before anything else, so the IsNumeric setter and the
            // Loaded handler always find it.
            domain = new KeyboardViewModel();

            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.ContentRendered += new EventHandler(OnContentRendered);
            this.LocationChanged += new EventHandler(OnLocationChanged);
            this.Closing += new CancelEventHandler(OnClosing);
            // Manual placement is needed for the Top and Left values below to be honored instead
            // of a computed start position.
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Top = top;
            this.Left = left;

            // A missing setting converts to false and gives the day styles. Text that is not a
            // boolean makes Convert.ToBoolean throw here, in the constructor.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsNightMode"]))
            {
                ResourceDictionary dic2 = new ResourceDictionary();
                dic2.Source = new Uri("GenericsForNightMode/KeyBoardStyles.xaml", UriKind.Relative);
                // The dictionary is merged into application-wide resources, so every keyboard
                // constructed adds another copy to the merged list.
                Application.Current.Resources.MergedDictionaries.Add(dic2);
            }
            else
            {
                ResourceDictionary dic2 = new ResourceDictionary();
                dic2.Source = new Uri("Generic/KeyBoardStyles.xaml", UriKind.Relative);
                Application.Current.Resources.MergedDictionaries.Add(dic2);
            }

        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A target set by the client before loading wins; otherwise the owner is used when
                // it implements the interface.
                if (targetWindow == null)
                {
                    targetWindow = this.Owner as IVirtualKeyboardInjectable;
                }

                // The order here must match the order of domain.TheKeyViewModels and of every
                // KeyAssignmentSet, because both are matched by index alone.
                keyboardButtons = new Button[]{
			btnVkOem3, 
			btnVk1,
			btnVk2,
			btnVk3,
			btnVk4,
			btnVk5,
			btnVk6,
			btnVk7,
			btnVk8,
			btnVk9,
			btnVk0,
			btnVkOemMinus,
			btnVkOemPlus,
			btnVkQ,
			btnVkW,
			btnVkE,
			btnVkR,
			btnVkT,
			btnVkY,
			btnVkU,
			btnVkI,
			btnVkO,
			btnVkP,
			btnVkOem4,
			btnVkOem6,
			btnVkOem5,
			btnVkA,
			btnVkS,
			btnVkD,
			btnVkF,
			btnVkG,
			btnVkH,
			btnVkJ,
			btnVkK,
			btnVkL,
			btnVkOem1,
			btnVkOem7,
			btnVkZ,
			btnVkX,
			btnVkC,
			btnVkV,
			btnVkB,
			btnVkN,
			btnVkM,
			btnVkOemComma,
			btnVkOemPeriod,
			btnVkOem2
		};

                // For each of the 47 buttons: it is bound to the shared command with its key model
                // as parameter, and the model gets a back reference to the button.
                int i = 0;
                for (int count = keyboardButtons.Length; i < count; i++)
                {
                    Button bt = keyboardButtons[i];
                    bt.Command = KeyPressedCommand;
                    KeyViewModel vm = domain.TheKeyViewModels[i];
                    bt.CommandParameter = vm;
                    vm.Button = bt;
                }

                // Tab, Space and Enter are not in the indexed array; they get their own dedicated
                // key models.
                btnTab.Command = KeyPressedCommand;
                btnTab.CommandParameter = domain.TabKey;

                btnVkSpace.Command = KeyPressedCommand;
                btnVkSpace.CommandParameter = domain.VkSpace;

                btnEnter.Command = KeyPressedCommand;
                btnEnter.CommandParameter = domain.EnterKey;

                WhichKeyboardLayout layoutToSet = WhichKeyboardLayout.English;
                domain.SelectedKeyboardLayout = layoutToSet;
                // Fills every key model's glyphs, tooltips and font from the English assignment
                // set before the view model becomes the DataContext.
                this.SetKeyAssignmentsTo(layoutToSet);

                // This needs a target by now. The initial caps state comes from it, which is where
                // ToggleCapsLock saves it.
                domain.IsCapsLock = this.targetWindow.CapsOnStatus;

                this.DataContext = domain;

            }
            catch (Exception ex)
            {
                // Any failure during setup is only written to the console, and the window stays
                // open.
                Console.WriteLine("Exception in VirtualKeyboard.OnLoaded: " + ex.Message);
            }
        }

        private void OnContentRendered(object sender, EventArgs e)
        {
        }

        /* I derive the second term of the expression:
         * We need to subtract the top left hand coordinate of the owner window, as projected onto the Desktop by Windows, from the Virtual
         * Keyboard's own top left hand coordinate. This provides new values, "relativeXDisplacement" and "relativeYDisplacement"
         * which Windows will then use to redraw the Keyboard when the owner window is moved by the user. We want to 
         * save these new values, so that Windows will then place the Keyboard at the corresponding spot relative to the owner window.*/
        private void OnLocationChanged(object sender, EventArgs e)
        {
            if (this.Owner != null)
            {
                // Example: keyboard Left 500 and owner Left 200 give a stored X offset of 300.
                relativeXDisplacement = Left - Owner.Left;
                relativeYDisplacement = Top - Owner.Top;
            }
        }

        private void btnCapsLock_Click(object sender, RoutedEventArgs e)
        {
            ToggleCapsLock();
        }

        private void btnShift_Click(object sender, RoutedEventArgs e)
        {
            PutIntoShiftState();
        }

        private void OnResetTimerTick(Object sender, EventArgs args)
        {
            // The timer is dropped first, then shift lock is released, so a pending shift expires
            // without a key press.
            ClearTimer();

            if (domain.IsShiftLock)
            {
                domain.IsShiftLock = false;
            }
        }

        private void btnBackspace_Click(object sender, RoutedEventArgs e)
        {
            this.DoBackspace();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
        }

        private void ExecuteKeyPressedCommand(Object sender, ExecutedRoutedEventArgs args)
        {
            // ? Should we check for Tab, Space (due to possible Voice Recognition event injection of "space key" text), or Enter here,
            // and act accordingly? Should be no need due to KeyViewModel's already making this determination and, consequently,
            // separating the behavior. 
            KeyViewModel viewModel = args.Parameter as KeyViewModel;
            // A key model goes through Inject(KeyViewModel), which handles Enter and Tab
            // specially. A non-empty string is injected as typed text. Any other parameter does
            // nothing, yet the command is still marked handled.
            if (viewModel != null)
            {
                this.Inject(viewModel);
            }
            else
            {
                string s = args.Parameter as string;
                if (s != null)
                {
                    if (s.Length > 0)
                    {
                        this.Inject(s);
                    }
                }
            }

            args.Handled = true;
        }

        /// <summary>
        /// pass a value of false if we want to disable the controls, true to enable them. The disable rendering is the same as the rendering
        /// of a button in the unclicked state.
        /// </summary>
        /// <param name="enableStatus"></param>
        private void EnableAll(bool enableStatus)
        {
            // Modifier, letter and punctuation keys are disabled. Digits, period, Tab, Space,
            // Backspace, Enter, Prev and Next stay usable and only change colour, black when
            // enabled and blue when disabled.
            btnCapsLock.IsEnabled = enableStatus;
            btnShift_Left.IsEnabled = enableStatus;
            btnShift_Right.IsEnabled = enableStatus;
            btnControl_Left.IsEnabled = enableStatus;
            btnControl_Right.IsEnabled = enableStatus;
            btnAlt_Left.IsEnabled = enableStatus;
            btnAlt_Right.IsEnabled = enableStatus;
            btnVkOemComma.IsEnabled = enableStatus;
            btnVkOemMinus.IsEnabled = enableStatus;
            btnVkOemPlus.IsEnabled = enableStatus;
            btnVkA.IsEnabled = enableStatus;
            btnVkB.IsEnabled = enableStatus;
            btnVkC.IsEnabled = enableStatus;
            btnVkD.IsEnabled = enableStatus;
            btnVkE.IsEnabled = enableStatus;
            btnVkF.IsEnabled = enableStatus;
            btnVkG.IsEnabled = enableStatus;
            btnVkH.IsEnabled = enableStatus;
            btnVkI.IsEnabled = enableStatus;
            btnVkJ.IsEnabled = enableStatus;
            btnVkK.IsEnabled = enableStatus;
            btnVkL.IsEnabled = enableStatus;
            btnVkM.IsEnabled = enableStatus;
            btnVkN.IsEnabled = enableStatus;
            btnVkO.IsEnabled = enableStatus;
            btnVkP.IsEnabled = enableStatus;
            btnVkQ.IsEnabled = enableStatus;
            btnVkR.IsEnabled = enableStatus;
            btnVkS.IsEnabled = enableStatus;
            btnVkT.IsEnabled = enableStatus;
            btnVkU.IsEnabled = enableStatus;
            btnVkV.IsEnabled = enableStatus;
            btnVkW.IsEnabled = enableStatus;
            btnVkX.IsEnabled = enableStatus;
            btnVkY.IsEnabled = enableStatus;
            btnVkZ.IsEnabled = enableStatus;
            btnVkOem1.IsEnabled = enableStatus;
            btnVkOem2.IsEnabled = enableStatus;
            btnVkOem3.IsEnabled = enableStatus;
            btnVkOem4.IsEnabled = enableStatus;
            btnVkOem5.IsEnabled = enableStatus;
            btnVkOem6.IsEnabled = enableStatus;
            btnVkOem7.IsEnabled = enableStatus;

            if (enableStatus == true)
            {
                btnVk1.Foreground = Brushes.Black;
                btnVk2.Foreground = Brushes.Black;
                btnVk3.Foreground = Brushes.Black;
                btnVk4.Foreground = Brushes.Black;
                btnVk5.Foreground = Brushes.Black;
                btnVk6.Foreground = Brushes.Black;
                btnVk7.Foreground = Brushes.Black;
                btnVk8.Foreground = Brushes.Black;
                btnVk9.Foreground = Brushes.Black;
                btnVk0.Foreground = Brushes.Black;
                btnTab.Foreground = Brushes.Black;
                btnVkSpace.Foreground = Brushes.Black;
                btnBackspace.Foreground = Brushes.Black;
                btnEnter.Foreground = Brushes.Black;
                btnPrev.Foreground = Brushes.Black;
                btnNext.Foreground = Brushes.Black;
                btnVkOemPeriod.Foreground = Brushes.Black;
            }

            else
            {
                btnVk1.Foreground = Brushes.Blue;
                btnVk2.Foreground = Brushes.Blue;
                btnVk3.Foreground = Brushes.Blue;
                btnVk4.Foreground = Brushes.Blue;
                btnVk5.Foreground = Brushes.Blue;
                btnVk6.Foreground = Brushes.Blue;
                btnVk7.Foreground = Brushes.Blue;
                btnVk8.Foreground = Brushes.Blue;
                btnVk9.Foreground = Brushes.Blue;
                btnVk0.Foreground = Brushes.Blue;
                btnTab.Foreground = Brushes.Blue;
                btnVkSpace.Foreground = Brushes.Blue;
                btnBackspace.Foreground = Brushes.Blue;
                btnEnter.Foreground = Brushes.Blue;
                btnPrev.Foreground = Brushes.Blue;
                btnNext.Foreground = Brushes.Blue;
                btnVkOemPeriod.Foreground = Brushes.Blue;
            }
        }

        protected void Inject(string charToEnter)
        {
            // Focus goes to the target window first, so routed input and commands that follow act
            // inside it.
            if (TargetWindow != null)
            {
                ((Window)this.TargetWindow).Focus();
                {
                    if (this.TargetWindow.ControlToInjectInto != null)
                    {
                        // The match is on the exact type name, so a class derived from TextBox or
                        // PasswordBox falls to the default branch.
                        String typeName = this.TargetWindow.ControlToInjectInto.GetType().ToString();

                        switch (typeName)
                        {
                            case "System.Windows.Controls.TextBox":
                                TextBox txt = this.TargetWindow.ControlToInjectInto as TextBox;

                                // For these fields, a full box is emptied before the new character
                                // goes in. Example: MaxLength 2 and Text "12", then pressing 3,
                                // gives "3".
                                if(txt.Name.Equals("txtMonth") || txt.Name.Equals("txtDay") || txt.Name.Equals("txtYear") || txt.Name.Equals("txtHour") || txt.Name.Equals("txtMin") || 
                                    txt.Name.Equals("txtHourText") || txt.Name.Equals("txtMinText"))
                                {
                                    /*Month, Day, Year only require two digits*/
                                    if (txt.Text.Length == txt.MaxLength)
                                        txt.Clear();                                
                                }                                

                                // A MaxLength of 0 means no limit; otherwise the character is
                                // added only while there is room.
                                if ((txt.MaxLength == 0) || (txt.MaxLength > txt.Text.Length))
                                {
                                    /* Even though we didn't get here through the normal text-input process,
                                    * by using the following OnTextInputChanged method we can be sure that all 
                                    * methods connected to the  TextInput event or associated via the OnTextInputChanged
                                    * method will be executed appropriately.
                                    */
                                    RoutedEvent routedEvent = TextCompositionManager.TextInputEvent;
                                    // A text-composition event is built so that a TextInputChanged
                                    // handler sees the input as if it were typed.
                                    TextCompositionEventArgs args = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, txt, charToEnter));
                                    args.RoutedEvent = routedEvent;
                                    if (TextInputChanged != null)
                                    {
                                        this.TextInputChanged(txt, args);
                                    }

                                    if (txt != null && args.Handled == false)
                                    {
                                        // A newline is never inserted into a TextBox through this
                                        // path.
                                        if (charToEnter == System.Environment.NewLine)
                                        {
                                            // txt.AppendText(System.Environment.NewLine) doesn't work, and raising a KeyDown event doesn't either:
                                            // putting in an Enter key with the VK causes the six new distribution controls Window to close, despite my having handled the
                                            // Window's KeyDown event
                                            return;
                                        }

                                        // Only reached when no handler marked the arguments
                                        // handled.
                                        WpfExtensions.InsertText(txt, charToEnter);
                                    }
                                }

                                break;

                            case "System.Windows.Controls.PasswordBox":
                                // The event is raised on whatever element holds keyboard focus,
                                // not on the PasswordBox object itself, so it relies on the focus
                                // call above having put focus there.
                                IInputElement inputElement = Keyboard.FocusedElement;
                                RoutedEvent passwordRoutedEvent = TextCompositionManager.TextInputEvent;
                                TextCompositionEventArgs passwordArgs = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, inputElement, charToEnter));
                                passwordArgs.RoutedEvent = passwordRoutedEvent;

                                inputElement.RaiseEvent(passwordArgs);
                                break;

                            default:

                                // All other controls that want a VirtualKeyboard have to implement the IInjectableControl interface. 
                                IInjectableControl textInput = this.TargetWindow.ControlToInjectInto as IInjectableControl;
                                // A control that is neither a TextBox, a PasswordBox nor an
                                // IInjectableControl receives nothing.
                                if (textInput != null)
                                    textInput.InsertText(charToEnter);

                                break;
                        }

                    }
                }
            }
        }

        public void Inject(KeyViewModel vm)
        {
            if (vm != null)
            {
                // The models are compared by reference against the view model's dedicated Enter
                // and Tab keys.
                if (vm == domain.EnterKey)
                {
                    Window enterTarget = targetWindow as Window;
                    if (enterTarget != null)
                    {
                        // The target is activated, then sent WM_KEYDOWN with virtual key 13
                        // (Return). SendMessage waits until the target's window procedure handles
                        // it.
                        IntPtr handle = new WindowInteropHelper(enterTarget).Handle;
                        enterTarget.Activate();
                        VirtualKeyboard.SendMessage(handle, 0x100/*WM_KEYDOWN*/, 13, 0);
                    }
                }
                else if (vm == domain.TabKey)
                {
                    // isTab true makes Traverse take exactly one focus step, with no skipping of
                    // read-only controls.
                    Traverse(true, true);  // tab key is explicitly directional
                }
                else
                {
                    // Sends the VM's glyph
                    Inject(vm.CodePoint.ToString());
                }
            }
            // Shift lasts for a single key: it is cleared after every injection, even when vm is
            // null.
            domain.IsShiftLock = false;
            ClearTimer();
        }

        public void DoBackspace()
        {
            if (this.TargetWindow != null)
            {
                if (this.TargetWindow.ControlToInjectInto != null)
                {
                    ((Window)TargetWindow).Focus();
                    // The switch uses the exact type name, as in Inject(string).
                    String typeName = this.TargetWindow.ControlToInjectInto.GetType().ToString();

                    switch (typeName)
                    {
                        case "System.Windows.Controls.TextBox":
                            TextBox textBox = TargetWindow.ControlToInjectInto as TextBox;
                            if (backspaceCommandBinding == null)
                            {
                                this.backspaceCommandBinding = new CommandBinding(EditingCommands.Backspace);
                                textBox.CommandBindings.Add(this.backspaceCommandBinding);
                            }
                            // Executing a routed command this way targets the element that has
                            // keyboard focus. The TextBox's own Backspace handling does the
                            // delete, once the focus call above has put focus there.
                            this.backspaceCommandBinding.Command.Execute(null);
                            break;

                        case "System.Windows.Controls.PasswordBox":
                            // Tested and determined that the PasswordBox does NOT have the EditingCommand property. However it does
                            // support the Backspace command, below.
                            PasswordBox passwordBox = TargetWindow.ControlToInjectInto as PasswordBox;
                            if (backspaceCommandBinding == null)
                            {
                                this.backspaceCommandBinding = new CommandBinding(EditingCommands.Backspace);
                                passwordBox.CommandBindings.Add(this.backspaceCommandBinding);
                            }
                            this.backspaceCommandBinding.Command.Execute(null);
                            break;

                        default:
                            // All other controls that want a VirtualKeyboard have to implement the IInjectableControl interface.
                            IInjectableControl textInput = TargetWindow.ControlToInjectInto as IInjectableControl;
                            // Other controls delete through their own Backspace method.
                            if (textInput != null)
                                textInput.Backspace();

                            break;
                    }
                }
            }
        }

        // Requires the Visual Keyboard and owner to be associated such that the Owner class can provide a Target
        public void Traverse(bool isNext, bool isTab)
        {
            if (this.TargetWindow != null)
            {
                // Stays false when isTab is true, so the loop below then runs once.
                bool controlInvalid = false;
                FocusNavigationDirection direction;
                UIElement uie = this.TargetWindow as UIElement;

                if (isNext)
                {
                    direction = FocusNavigationDirection.Next;
                }
                else
                {
                    direction = FocusNavigationDirection.Previous;
                }

                if (uie != null)
                {
                    IInputElement startElement = null;
                    // Each pass moves focus one step. It stops when nothing is focused, when focus
                    // did not move, or when it came back to the first element, which keeps a scope
                    // with no valid control from looping forever.
                    do
                    {
                        // The target window is used as the focus scope, so this is its logical
                        // focus even while the keyboard window is active.
                        IInputElement currentFocusedElement = FocusManager.GetFocusedElement((DependencyObject)uie);
                        if (currentFocusedElement == null)
                            break;
                        if (startElement == null)
                            startElement = currentFocusedElement;
                        (currentFocusedElement as UIElement).MoveFocus(new TraversalRequest(direction));
                        IInputElement newFocusedElement = FocusManager.GetFocusedElement((DependencyObject)uie);
                        if (newFocusedElement == null || newFocusedElement == currentFocusedElement || newFocusedElement == startElement)
                            break;

                        if (!isTab)
                        {
                            // For Prev and Next, the loop goes on past every element ControlCheck
                            // rejects.
                            controlInvalid = ControlCheck(newFocusedElement); // returns controlInvalid
                        }
                    }
                    while (controlInvalid == true);
                }
            }
        }

        private bool ControlCheck(IInputElement controlToVerify)
        {
            bool controlInvalid = false;;

            string CtrlName = controlToVerify.GetType().ToString();

            // Only an editable TextBox or a PasswordBox is valid. Read-only text boxes, subclasses
            // (their type name differs) and all other elements are reported invalid.
            switch (CtrlName)
            {
                case "System.Windows.Controls.TextBox":
                    TextBox textBox = controlToVerify as TextBox;
                    if (textBox != null)
                    {
                        if (textBox.IsReadOnly == true)
                            controlInvalid = true;
                        else
                            controlInvalid = false;
                    }
                    else
                        controlInvalid = true;
                    break;

                case "System.Windows.Controls.PasswordBox":
                    PasswordBox passwordBox = controlToVerify as PasswordBox;
                    if (passwordBox == null)
                    {
                        controlInvalid = true;
                        break;
                    }
                    else
                        controlInvalid = false;

                    break;

                default:
                    controlInvalid = true;
                    break;
            }

            return controlInvalid;
        }

        public void SetKeyAssignmentsTo(WhichKeyboardLayout whichKeyboardLayout)
        {
            // The set for the layout is looked up and applied through AssignKeys.
            AssignKeys(KeyAssignmentSets.KeyAssignmentSet.For(whichKeyboardLayout));
        }

        public void AssignKeys(KeyAssignmentSets.KeyAssignmentSet keyAssignmentSet)
        {
            int i = 0;
            // Every key model takes the assignment at the same index. The set must have at least
            // as many assignments as there are key models.
            for (int count = domain.TheKeyViewModels.Length; i < count; i++)
            {
                KeyViewModel vm = domain.TheKeyViewModels[i];
                KeyAssignment ka = keyAssignmentSet.KeyAssignments[i];
                vm.IsLetter = ka.IsLetter;
                vm.UnshiftedCodePoint = (char)ka.UnshiftedCodePoint;
                vm.ShiftedCodePoint = (char)ka.ShiftedCodePoint;
                // Keys that show both glyphs get a two-line label: shifted glyph on the first
                // line, unshifted below. Other keys get null text.
                if (ka.IsToShowBothGlyphs)
                {
                    // Code point 95 is the underscore. In WPF text a single underscore marks an
                    // access key, so it is doubled to show literally. Example: shifted '_' gives
                    // "__", a newline, then the unshifted glyph.
                    if (ka.ShiftedCodePoint == 95)
                    {
                        string btnText = ((char)ka.ShiftedCodePoint).ToString() + Environment.NewLine + ((char)ka.UnshiftedCodePoint).ToString();
                        btnText = btnText.Replace("_", "__");
                        vm.Text = btnText;
                    }
                    else
                        vm.Text = ((char)ka.ShiftedCodePoint).ToString() + Environment.NewLine + ((char)ka.UnshiftedCodePoint).ToString();
                }
                else
                    vm.Text = null;

                vm.UnshiftedToolTip = ka.UnshiftedToolTip;
                vm.ShiftedToolTip = ka.ShiftedToolTip;
                /* This is a fix for the not rendering issue of Button text.*/
                if (!string.IsNullOrEmpty(ka.FontFamilyName))
                    vm.FontFamily = new FontFamily(ka.FontFamilyName);
                else vm.FontFamily = null;


            }
        }

        public void ToggleCapsLock()
        {
            if (domain.IsCapsLock)
            {
                domain.IsCapsLock = false;
            }
            else
            {
                domain.IsCapsLock = true;
            }
            // When there is a target, the new state is stored on it so the next keyboard starts
            // the same way.
            if (targetWindow != null)
                targetWindow.CapsOnStatus = domain.IsCapsLock;
            // Focus goes back to the target window so typing continues there after the click.
            this.SetFocusOnTarget();
        }

        public void PutIntoShiftState()
        {
            // Flips shift lock; Inject(KeyViewModel) turns it off again after the next key.
            domain.IsShiftLock = (domain.IsShiftLock == true) ? false : true;
            // KB no longer has focus after a TextBox's TextChanged event is fired. Following would do it.
            this.SetFocusOnTarget();
        }

        public void SetFocusOnTarget()
        {
            // Does nothing without a target; the cast requires the target to be a Window.
            if (TargetWindow != null)
            {
                ((Window)TargetWindow).Focus();
            }
        }

        private void ClearTimer()
        {
            // Safe to call with no timer; the reference is dropped so a later shift starts clean.
            if (resetTimer != null)
            {
                if (resetTimer.IsEnabled)
                {
                    resetTimer.Stop();
                }
                resetTimer = null;
            }
        }

        private void btnTravers_Click(object sender, RoutedEventArgs e)
        {
            // The button's content text picks the direction: "Next" moves forward, anything else
            // moves back. Either way, read-only and unsupported controls are skipped.
            if ((sender as Button).Content.ToString() == "Next")
                Traverse(true, false);
            else
                Traverse(false, false);
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the borderless window be dragged by its frame. Each move raises
            // LocationChanged, which refreshes the stored owner offset.
            this.DragMove();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // The target, if any, is told the keyboard is hidden before the window closes.
            if (this.TargetWindow != null)
                this.TargetWindow.KeyboardVisibleStatus = false;
            // Closing raises the Closing event, whose handler does nothing, so the close is never
            // cancelled here.
            this.Close();
        }
    }
}
