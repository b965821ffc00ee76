/*
 * Lets the user edit the save file name in a touch keyboard window, opened by a double-click or a
 * touch on the name box. The keyboard is given the name's length limit and the extension of the
 * current save setup. An accepted keyboard result replaces the name, and focus changes on the name
 * box are forwarded to view model commands.
 */
using LandaNia.Core.Helpers;
using LandaNia.ViewModels.FileSaveDialogViewModels;
using ObdaVo.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LandaNia.Views.FileSaveDialogViews
{
    /// <summary>
    /// FileSaveDialogView.
    /// </summary>
    public partial class FileSaveDialogView : UserControl
    {
        /// <summary>
        /// KEYBOARD_MAXLENGTH.
        /// </summary>
        public int KEYBOARD_MAXLENGTH { get; } = 52;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSaveDialogView"/> class.
        /// </summary>
        public FileSaveDialogView()
        {
            this.InitializeComponent();
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.ShowSoftwareKeyboard();
        }

        /// <summary>
        /// Set by SetMainWindow and used as the keyboard's owner; null until that call.
        /// </summary>
        private FileSaveMainWindow _mainWindow;

        /// <summary>
        /// SetMainWindow.
        /// </summary>
        /// <param name="mainWindow">Target main window.</param>
        public void SetMainWindow(FileSaveMainWindow mainWindow)
        {
            this._mainWindow = mainWindow;
        }

        private void ShowSoftwareKeyboard()
        {

            // A new keyboard window is built for every opening, so no keyboard state carries over
            // from an earlier edit.
            SoftwareKeyboardMainWindow keyboard = new SoftwareKeyboardMainWindow();
            keyboard.InitTheme(APIManager.Theme);
            keyboard.InitMaxLength(KEYBOARD_MAXLENGTH);
            keyboard.InitText(this.txtFileName.Text);

            // The extension is passed only when DataContext is a FileSaveDialogViewModel with a
            // current save setup; otherwise the keyboard gets no extension.
            if (this.DataContext != null)
            {
                FileSaveDialogViewModel vm = this.DataContext as FileSaveDialogViewModel;
                if (vm != null && vm.CurrentSaveSetupViewModel != null)
                {
                    string ext = vm.CurrentSaveSetupViewModel.GetSaveFileExtension();
                    keyboard.InitExtension(ext);
                }
            }

            // The theme is applied a second time if, after setup, the keyboard reports a theme
            // other than APIManager.Theme.
            if (keyboard.GetTheme() != APIManager.Theme)
            {
                keyboard.InitTheme(APIManager.Theme);
            }

            keyboard.ShowSoftwareKeyboard(this._mainWindow, true, () =>
            {
                // When Result is false the name box keeps its old text.
                if (keyboard.Result)
                {
                    this.txtFileName.Text = keyboard.KeyboardViewModel.DisplayText;
                    // Puts the caret after the last character; for a name of 8 characters
                    // SelectionStart becomes 8.
                    this.txtFileName.SelectionStart = this.txtFileName.Text.Length;
                }

                // Runs whether or not the edit was accepted, then reactivates the dialog through
                // its view model if a save setup is current.
                DialogHelper.BackToLastWindow();
                FileSaveDialogViewModel vm = this.DataContext as FileSaveDialogViewModel;
                if (vm != null && vm.CurrentSaveSetupViewModel != null)
                {
                    vm.SetDialogActive();
                }
            });

            DialogHelper.SetCurrentWindow(keyboard.Title);
        }

        private void ListBox_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Handling the event stops WPF from moving the window when a touch pan on the list
            // reaches its end.
            e.Handled = true;
        }

        /// <summary>
        /// While the name has the focus, the keys go to it and not to the file list.
        /// </summary>
        private void TxtFileName_GotFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as FileSaveDialogViewModel)?.GotFocusFileNameTextCommand.Execute(null);
        }

        private void TxtFileName_LostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as FileSaveDialogViewModel)?.LostFocusFileNameTextCommand.Execute(null);
        }

        private void TxtFileName_TouchUp(object sender, TouchEventArgs e)
        {
            this.ShowSoftwareKeyboard();
        }

        private void ComboBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a DockPanel sender is painted, and any other sender is ignored. Each press
            // replaces its background with a new red brush.
            DockPanel dp = sender as DockPanel;
            if (dp == null)
            {
                return;
            }

            dp.Background = new SolidColorBrush(Colors.Red);
        }
    }
}
