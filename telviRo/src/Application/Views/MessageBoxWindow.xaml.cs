using System.Windows;

using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// One prompt of <see cref="MessageBoxServiceView"/>: a message with up to three buttons. The
    /// button pressed is kept in <see cref="Result"/>; closing the window any other way leaves it
    /// at <see cref="CustomDialogResult.None"/>.
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        private CustomDialogResult result1;
        private CustomDialogResult result2;
        private CustomDialogResult result3;

        public MessageBoxWindow()
        {
            this.InitializeComponent();
            this.Result = CustomDialogResult.None;
        }

        /// <summary>
        /// The answer given by the button pressed.
        /// </summary>
        public CustomDialogResult Result { get; private set; }

        /// <summary>
        /// The text typed into the value box.
        /// </summary>
        public string Value
        {
            get { return this.valueText.Text; }
            set { this.valueText.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Sets title, message and icon, and labels the buttons the given set needs: Ok; Ok and
        /// Cancel; Yes and No; Yes, No and Cancel; or the three answers of an update question (Yes,
        /// No, Cancel).
        /// </summary>
        public void Prepare(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string button3Label, string message, CustomDialogIcon icon)
        {
            this.Title = windowTitle;
            this.messageText.Text = message;
            this.iconText.Text = icon == CustomDialogIcon.None ? string.Empty : icon.ToString();
            this.iconText.Visibility = icon == CustomDialogIcon.None ? Visibility.Collapsed : Visibility.Visible;

            switch (button)
            {
                case CustomDialogButton.Ok:
                    this.SetButtons(button1Label, CustomDialogResult.Ok, null, CustomDialogResult.None, null, CustomDialogResult.None);
                    break;
                case CustomDialogButton.OkCancel:
                    this.SetButtons(button1Label, CustomDialogResult.Ok, button2Label, CustomDialogResult.Cancel, null, CustomDialogResult.None);
                    break;
                case CustomDialogButton.YesNo:
                    this.SetButtons(button1Label, CustomDialogResult.Yes, button2Label, CustomDialogResult.No, null, CustomDialogResult.None);
                    break;
                case CustomDialogButton.YesNoCancel:
                    this.SetButtons(button1Label, CustomDialogResult.Yes, button2Label, CustomDialogResult.No, button3Label ?? "Cancel", CustomDialogResult.Cancel);
                    break;
                case CustomDialogButton.Update:
                    this.SetButtons(button1Label, CustomDialogResult.Yes, button2Label, CustomDialogResult.No, button3Label, CustomDialogResult.Cancel);
                    break;
            }
        }

        /// <summary>
        /// Shows a box for the user to type a value into.
        /// </summary>
        public void ShowValueBox()
        {
            this.valueText.Visibility = Visibility.Visible;
            this.valueText.Focus();
        }

        /// <summary>
        /// Lists extra lines under the message.
        /// </summary>
        public void ShowLabels(string[] labels)
        {
            this.labelList.ItemsSource = labels;
        }

        private void SetButtons(string label1, CustomDialogResult answer1, string label2, CustomDialogResult answer2, string label3, CustomDialogResult answer3)
        {
            this.SetButton(this.button1, label1);
            this.SetButton(this.button2, label2);
            this.SetButton(this.button3, label3);
            this.result1 = answer1;
            this.result2 = answer2;
            this.result3 = answer3;
        }

        private void SetButton(System.Windows.Controls.Button button, string label)
        {
            button.Content = label;
            button.Visibility = string.IsNullOrEmpty(label) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            this.Answer(this.result1);
        }

        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            this.Answer(this.result2);
        }

        private void Button3_Click(object sender, RoutedEventArgs e)
        {
            this.Answer(this.result3);
        }

        private void Answer(CustomDialogResult answer)
        {
            this.Result = answer;
            this.DialogResult = true;
        }
    }
}
