namespace LandaNia.Core.Controls
{
    using LandaNia.Core.Helpers;
    using LandaNia.Core.ViewModels;
    using ObdaVo.Views;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// SetFileNameMain
    /// </summary>
    public partial class SetFileNameMain:UserControl
    {
        /// <summary>
        /// ShowSoftwareKeyboard reads MaxLength through this, so DataContext must be a
        /// SetFileNameDialogViewModel by then.
        /// </summary>
        private SetFileNameDialogViewModel VM => this.DataContext as SetFileNameDialogViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetFileNameMain"/> class.
        /// </summary>
        public SetFileNameMain()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the Txt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Txt_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.ShowSoftwareKeyboard();
        }

        /// <summary>
        /// Handles the TouchUp event of the Txt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TouchEventArgs"/> instance containing the event data.</param>
        private void Txt_TouchUp(object sender, TouchEventArgs e)
        {
            this.ShowSoftwareKeyboard();
        }

        /// <summary>
        /// Shows the software keyboard.
        /// </summary>
        private void ShowSoftwareKeyboard()
        {
            var win = Window.GetWindow(this);
            // The keyboard starts from the current text, the same maximum length and the read-only
            // extension.
            var keyboard = new SoftwareKeyboardMainWindow();

            keyboard.InitTheme(APIManager.Theme);
            keyboard.InitText(this.txt.Text);
            keyboard.InitMaxLength(this.VM.MaxLength);
            keyboard.InitExtension(this.txtExt.Text);

            if (keyboard.GetTheme() != APIManager.Theme)
            {
                keyboard.InitTheme(APIManager.Theme);
            }

            keyboard.ShowSoftwareKeyboard(
                win,
                true,
                () =>
                {

                    // Only confirmed input replaces the text. The binding pushes it to
                    // InputString, and the caret moves to the end.
                    if (keyboard.Result)
                    {
                        this.txt.Text = keyboard.KeyboardViewModel.DisplayText;
                        this.txt.SelectionStart = this.txt.Text.Length;
                    }

                    DialogHelper.BackToLastWindow();
                });

            // The keyboard is registered as the current window after it is shown. Its close
            // callback goes back to the previous one.
            DialogHelper.SetCurrentWindow(keyboard.Title);
        }

        /// <summary>
        /// Handles the IsVisibleChanged event of the Txt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Txt_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Each time the box becomes visible it takes focus and selects all, so the first
            // keystroke replaces the proposed name.
            if ((bool)e.NewValue)
            {
                this.txt.Focus();
                this.txt.SelectAll();
            }
        }
    }
}
