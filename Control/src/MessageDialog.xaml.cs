using System.Windows;

namespace Control.Controls
{
    /// <summary>
    /// A message with OK, and Cancel where the dialog type asks a question (OK/Cancel and
    /// Question); Error and Confirm only inform. <see cref="Result"/> is true once OK is pressed.
    /// </summary>
    public partial class MessageDialog : Window
    {
        private EnumManager.MessageDialogType _dialogType;

        public MessageDialog()
        {
            InitializeComponent();
            DialogType = EnumManager.MessageDialogType.Confirm;
        }

        public EnumManager.MessageDialogType DialogType
        {
            get { return _dialogType; }
            set
            {
                _dialogType = value;
                bool isQuestion = value == EnumManager.MessageDialogType.OkCancel || value == EnumManager.MessageDialogType.Question;
                cancelButton.Visibility = isQuestion ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// OK is the only button set; the Cancel button follows <see cref="DialogType"/>.
        /// </summary>
        public EnumManager.MessageDialogButtons MessageDialogButtons { get; set; }

        public bool Result { get; private set; }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetMainText(string text)
        {
            mainText.Text = text;
        }

        public void SetSubText(string text)
        {
            subText.Text = text;
            subText.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
