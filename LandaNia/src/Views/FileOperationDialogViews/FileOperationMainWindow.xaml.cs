/*
 * Hosts a file operation dialog in one window that is created once, hidden, and then shown and
 * hidden again instead of being recreated. The constructor builds a FileOperationDialogViewModel
 * bound to the dialog content, forwards its NotifyMessage events to the tooltip control, and hooks
 * the window procedure so key input activates the window. ShowFileDialog and CloseFileDialog
 * switch visibility and tell the view model to show or hide, and a user close is turned into
 * CloseFileDialog. After TerminateFiler sets _isInvalid, show, close and SetWindowHandle do
 * nothing, IsCurrentVisible returns false, and the real close goes through.
 */
using LandaNia.Core.Controls;
using LandaNia.Core.Helpers;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.ViewModels.FileOperationDialogViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace LandaNia.Views.FileOperationDialogViews
{
    /// <summary>
    /// FileOperationMainWindow.
    /// </summary>
    public partial class FileOperationMainWindow : Window, IFileDialogCommonMainView
    {
        private string _version;
        private IntPtr _handle;
        private bool _isInvalid;
        /// <summary>
        /// Null until the first ShowFileDialog finishes, so that first show passes null to
        /// TrySetDefaultWindowSize. CreateDefaultWindowSize then captures a size, and each later
        /// show passes that captured value.
        /// </summary>
        private Rect? windowDefaultSize = null;

        public IFileDialogCommonViewModel FileDialogViewModel { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileOperationMainWindow"/> class.
        /// </summary>
        /// <param name="filerModel">Targeting data.</param>
        public FileOperationMainWindow(LandaNia.Models.FilerModel filerModel)
        {
            this.InitializeComponent();
            // Starts collapsed so nothing appears until ShowFileDialog, which tests the Visibility
            // property, not IsVisible, to decide whether to show.
            this.Visibility = Visibility.Collapsed;
            this.FileDialogViewModel = new FileOperationDialogViewModel(filerModel, this);
            this.dialog.DataContext = this.FileDialogViewModel;
            this.title.Text = this.FileDialogViewModel.DialogTitle;
            this.Title = this.FileDialogViewModel.DialogTitle;

            DialogHelper.SetCurrentWindow(this.FileDialogViewModel.DialogTitle);

            // EnsureHandle creates the native window without showing it, so the hook can be added
            // here while the window is still hidden.
            new WindowInteropHelper(this).EnsureHandle();
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(this.WndProc);

            // Each view model message is written into the tooltip control stored by
            // CommonTooltip_Loaded and then displayed.
            this.FileDialogViewModel.NotifyMessage += (s, e) =>
            {
                this._toolTip.DisplayTooltip = e.Message;
                this._toolTip.OnDisplayTooltip();
            };
        }

        /// <summary>
        /// SetVersion.
        /// </summary>
        /// <param name="version">version.</param>
        public void SetVersion(string version)
        {
            this._version = version;
            this.version.Text = version;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.CloseFileDialog();
        }

        #region CommonTooltip

        private CommonTooltip _toolTip;

        private void CommonTooltip_Loaded(object sender, RoutedEventArgs e)
        {
            this._toolTip = sender as CommonTooltip;
        }

        #endregion CommonTooltip

        /// <summary>
        /// ShowFileDialog.
        /// </summary>
        public void ShowFileDialog()
        {
            if (this._isInvalid)
            {
                return;
            }

            // A call while the window is already visible falls through without showing again or
            // notifying the view model again.
            if (this.Visibility != Visibility.Visible)
            {
                this.IsHitTestVisible = true;
                this.TrySetDefaultWindowSize(this.windowDefaultSize);
                this.TryShowWindow();

                this.FileDialogViewModel.ShowDialog();
                DialogHelper.SetCurrentWindow(this.FileDialogViewModel.DialogTitle);

                if (!this.windowDefaultSize.HasValue)
                {
                    this.windowDefaultSize = this.CreateDefaultWindowSize();
                }
            }
        }

        /// <summary>
        /// CloseFileDialog.
        /// </summary>
        public void CloseFileDialog()
        {
            if (this._isInvalid)
            {
                return;
            }

            // Closing an already hidden window does nothing, so a repeated close neither runs
            // HideDialog nor sends the message again.
            if (this.Visibility == Visibility.Visible)
            {
                (this.FileDialogViewModel as FileOperationDialogViewModel).AbortMultiSelectMode();
                this.FileDialogViewModel.HideDialog();
                this.TryHideWindow();
                // _handle is zero until SetWindowHandle supplies one; this message goes to that
                // handle after the window is hidden.
                WinApiHelper.SendMessage(this._handle, 0x8006, 5, 0);
            }
        }

        /// <summary>
        /// SetMeasArea.
        /// </summary>
        /// <param name="measInfo">Measure information.</param>
        public void SetMeasArea(LandaNia.Models.MeasInfo measInfo)
        {
            (this.FileDialogViewModel as FileOperationDialogViewModel).MeasArea = measInfo;
        }

        /// <summary>
        /// SetModelParam.
        /// </summary>
        /// <param name="model">ModelParameter.</param>
        public void SetModelParam(int model)
        {
            (this.FileDialogViewModel as FileOperationDialogViewModel).ModelParam = model;
        }

        /// <summary>
        /// ActivateDialog.
        /// </summary>
        public void ActivateDialog()
        {
            this.Activate();
        }

        /// <summary>
        /// TerminateFiler.
        /// </summary>
        public void TerminateFiler()
        {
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

            // Only CloseFileDialog reads this handle.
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
            // IsVisible is the WPF rendered state, not the Visibility property that ShowFileDialog
            // and CloseFileDialog test.
            return this.IsVisible;
        }

        private void mainWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A system close becomes a hide. The instance stays reusable until TerminateFiler,
            // whose close goes through.
            if (this._isInvalid)
            {
                return;
            }
            // Cancelling keeps the window object alive; if it is already hidden, CloseFileDialog
            // does nothing further.
            e.Cancel = true;
            this.CloseFileDialog();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Key down and character messages activate the window; the hook never sets handled and
            // returns zero, so WPF still processes every message normally.
            if (msg == Core.Constants.ConstApi.WM_KEYDOWN
                || msg == Core.Constants.ConstApi.WM_CHAR)
            {
                this.Activate();
            }

            return IntPtr.Zero;
        }
    }
}
