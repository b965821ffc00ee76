using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Interop;
using LandaNia.Core.Controls;
using LandaNia.Core.Helpers;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.ViewModels;
using LandaNia.Views.FileOperationDialogViews;

namespace LandaNia.Views
{
    /// <summary>
    /// FilePathSelectMainWindow.
    /// </summary>
    internal partial class FilePathSelectMainWindow : Window, IFileDialogCommonMainView
    {
        /// <summary>
        /// インスタンスを保持するクラスです。
        /// </summary>
        private static class Nested
        {
            /// <summary>
            /// static def.
            /// </summary>
            internal static readonly FilePathSelectMainWindow _instance;

            /// <summary>
            /// Runs once, on the first GetInstance call. It creates a Window, so that first call
            /// has to come from the UI thread.
            /// </summary>
            static Nested()
            {
                _instance = new FilePathSelectMainWindow();
            }
        }

        private IntPtr _handle;
        private bool _isInvalid;
        private Rect? windowDefaultSize = null;

        /// <summary>
        /// SetVersion
        /// </summary>
        /// <param name="version">version</param>
        public void SetVersion(string version)
        {
            this._version = version;
            this.version.Text = version;
        }

        private FilePathSelectMainWindow()
        {
            this.InitializeComponent();
            // Starts collapsed. The window only appears through ShowPathSelectDialog.
            this.Visibility = Visibility.Collapsed;
            this.FileDialogViewModel = new FilePathSelectDialogViewModel(new Models.FilerModel());
            this.dialog.DataContext = this.FileDialogViewModel;
            this.Title = this.FileDialogViewModel.DialogTitle;
            this.title.Text = this.FileDialogViewModel.DialogTitle;

            // Creates the HWND without showing the window, so the message hook is attached before
            // the first show.
            new WindowInteropHelper(this).EnsureHandle();
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(this.WndProc);

            this.FileDialogViewModel.NotifyMessage += (s, e) =>
            {
                this._toolTip.DisplayTooltip = e.Message;
                this._toolTip.OnDisplayTooltip();
            };
        }

        /// <summary>
        /// Return instance.
        /// </summary>
        /// <returns>FilePathSelectMainWindow instance.</returns>
        public static FilePathSelectMainWindow GetInstance()
        {
            return Nested._instance;
        }

        /// <summary>
        /// ToExecute.
        /// </summary>
        public void ToExecute()
        {
            this.Execute?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// File view model.
        /// </summary>
        public IFileDialogCommonViewModel FileDialogViewModel { get; }

        /// <summary>
        /// event handler.
        /// </summary>
        public event EventHandler<EventArgs> Execute;
        private string _version;
        private CommonTooltip _toolTip;
        private EventHandler<EventArgs> _closeEventHandler;

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.CloseFileDialog();
        }

        #region CommonTooltip

        private void CommonTooltip_Loaded(object sender, RoutedEventArgs e)
        {
            this._toolTip = sender as CommonTooltip;
        }

        #endregion CommonTooltip

        private void filePathSelectDialog_Closing(object sender, CancelEventArgs e)
        {
            // A system close becomes a hide, so the single instance stays usable for the next
            // ShowPathSelectDialog. The close of TerminateFiler goes through.
            if (this._isInvalid)
            {
                return;
            }
            e.Cancel = true;
            this.CloseFileDialog();
        }

        /// <summary>
        /// Any key press or character brings the window to the front. handled stays false, so WPF
        /// still processes the key.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Core.Constants.ConstApi.WM_KEYDOWN
                || msg == Core.Constants.ConstApi.WM_CHAR)
            {
                this.Activate();
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Dialog close event.
        /// </summary>
        public event EventHandler<EventArgs> DialogClose;

        /// <summary>
        /// ShowFileDialog.
        /// </summary>
        public void ShowFileDialog()
        {
        }

        /// <summary>
        /// PathSelectFileDialog.
        /// </summary>
        /// <param name="parentWindow">parentWindow.</param>
        /// <param name="currentDrive">currentDrive.</param>
        /// <param name="currentDirectory">currentDirectory.</param>
        /// <param name="selectedItems">Select files or directories.</param>
        /// <param name="mode">Operation mode.</param>
        /// <param name="closeAction">Call on close dialog.</param>
        public void ShowPathSelectDialog(Window parentWindow, IDropDownButtonItem currentDrive, string currentDirectory, List<Models.FileItemModel> selectedItems, EnumManager.OperationMode mode,Action closeAction)
        {
            this.Owner = parentWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The owner ignores input until CloseFileDialog turns hit testing back on.
            parentWindow.IsHitTestVisible = false;
            // Kept in a field so the handler can remove itself. Each show therefore leaves exactly
            // one close callback, and closeAction runs once per close; a show before the last one
            // closed drops that show's callback.
            this.DialogClose -= this._closeEventHandler;
            this._closeEventHandler = (s, e) =>
            {
                closeAction?.Invoke();
                this.DialogClose -= this._closeEventHandler;

                DialogHelper.BackToLastWindow();
            };
            this.DialogClose += this._closeEventHandler;

            this.IsHitTestVisible = true;
            this.TrySetDefaultWindowSize(this.windowDefaultSize);
            this.TryShowWindow();
            this.Activate();

            // The constructor always creates a FilePathSelectDialogViewModel, so this cast does
            // not give null.
            var model = this.FileDialogViewModel as FilePathSelectDialogViewModel;
            model.OperationMode = mode;
            model.SelectedItems = selectedItems;
            model.SelectedDrive = currentDrive;
            model.SetCurrentDirectory(currentDirectory);

            this.Visibility = Visibility.Visible;

            this.FileDialogViewModel.ShowDialog();

            DialogHelper.SetCurrentWindow(this.FileDialogViewModel.DialogTitle);

            // The size is captured only after the first show. Later shows restore it through
            // TrySetDefaultWindowSize.
            if (!this.windowDefaultSize.HasValue)
            {
                this.windowDefaultSize = this.CreateDefaultWindowSize();
            }
        }

        /// <summary>
        /// CloseFileDialog.
        /// </summary>
        public void CloseFileDialog()
        {
            // Order: hide the view model, run the close callback (closeAction, then back to the
            // last window), re-enable the owner, hide this window, notify the host.
            this.FileDialogViewModel.HideDialog();

            // There is no visibility check here. A second close raises DialogClose again, but the
            // handler from the last show has already removed itself.
            this.DialogClose?.Invoke(this, new EventArgs());

            if (this.Owner != null)
            {
                this.Owner.IsHitTestVisible = true;
            }
            this.TryHideWindow();
            // Notifies the host window given to SetWindowHandle. Until that call the handle is
            // IntPtr.Zero.
            WinApiHelper.SendMessage(this._handle, 0x8006, 5, 0);
        }

        /// <summary>
        /// ActivateDialog.
        /// </summary>
        public void ActivateDialog()
        {
            this.Activate();
        }

        /// <summary>
        /// SetMeasArea.
        /// </summary>
        /// <param name="measInfo">Measure information.</param>
        public void SetMeasArea(Models.MeasInfo measInfo)
        {
            (this.FileDialogViewModel as FilePathSelectDialogViewModel).MeasArea = measInfo;
        }

        /// <summary>
        /// SetModelParam.
        /// </summary>
        /// <param name="model">Model Param.</param>
        public void SetModelParam(int model)
        {
            (this.FileDialogViewModel as FilePathSelectDialogViewModel).ModelParam = model;
        }

        /// <summary>
        /// TerminateFiler.
        /// </summary>
        public void TerminateFiler()
        {
            // Once terminated, SetWindowHandle does nothing and IsCurrentVisible always returns
            // false.
            if (this._isInvalid)
            {
                return;
            }

            // Set first, so the Closing handler lets this close through.
            this._isInvalid = true;
            this.Close();
        }

        /// <summary>
        /// SetWindowHandle.
        /// </summary>
        /// <param name="handle">Window handle.</param>
        public void SetWindowHandle(int handle)
        {
            if (this._isInvalid)
            {
                return;
            }

            this._handle = new IntPtr(handle);
        }

        /// <summary>
        /// IsCurrentVisible.
        /// </summary>
        /// <returns>True or False.</returns>
        public bool IsCurrentVisible()
        {
            if (this._isInvalid)
            {
                return false;
            }
            return this.IsVisible;
        }
    }
}
